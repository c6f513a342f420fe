/*
 * Shows a modal password dialog in one of three modes: querying a password, verifying the current
 * one, or setting a new one after entering the current one. Callers set properties such as
 * StoredPasswordHash, FileNamePath and MinimumLength after construction but before showing,
 * because Load reads them. Every change to the text boxes or the checkbox runs HandleActivation.
 * It recomputes the masking and the OK button, and in verify mode, or query mode with a stored
 * hash, closes the dialog itself once the typed text matches. The result is read back from
 * Password.
 */
using System;
using System.Windows.Forms;

using System.IO;

using ZenraTra.General;
using ZenraTra.Encryption;

namespace ZenraTra.Forms
    {
    public partial class FormPassword : Form
        {
        /// <summary>
        /// EnterPassword and ChangePassword share the values of QueryPassword and NewPassword, so
        /// switches on Mode treat them as those cases.
        /// </summary>
        public enum EMode { QueryPassword, VerifyPassword, NewPassword, EnterPassword = QueryPassword, ChangePassword = NewPassword };
        public enum EHash { SHA512, SHA2 };

        public FormPassword(
                    EMode emd, 
                    string sOldPassword
                    )
            {
            HashType = EHash.SHA2;

            Mode = emd;
            MinimumLength = 6;
            Password = null;

            OldPassword = sOldPassword;
            StoredPasswordHash = null;

            HasBeenShown = false;
            IgnoreStoredPasswordHashes = false;

            // Only QueryPassword may run without a current password, since the verify and new
            // modes compare the typed text to OldPassword.
            if(String.IsNullOrEmpty(sOldPassword) && Mode != EMode.QueryPassword)
                throw new ApplicationException(
                                    "Old/current password required not creating a password."
                                    );

            InitializeComponent();
            }

        private void FormPassword_Load(object sender, EventArgs e)
            {
            FullWindowHeight = Height;

            OriginalTitle = Text;
            PasswordMaskCharacter = tbxPassword.PasswordChar;

            bool bDisplayNew = false;
            string title = "Enter Password";

            switch (Mode)
                {
                case EMode.VerifyPassword    :
                    title = "Enter Current Password";
                    break;

                case EMode.QueryPassword     :
                    break;

                case EMode.NewPassword       :
                    title = "Enter a New Password";
                    bDisplayNew = true;
                    break;
                }

            Text = title;

            lblNewPassword.Visible = tbxNewPassword.Visible = bDisplayNew;

            FullWindowHeight = Height;

            // Without the new-password row, the window ends at lblMode's top plus the non-client
            // border. For example, a top of 87 and a 39-pixel border give 126. The height is
            // applied in FormPassword_Shown.
            if(!bDisplayNew)
                {
                int ioffset = Height - ClientSize.Height;
                FullWindowHeight = lblMode.Top + ioffset;

                lblNewPassword.Visible = false;
                }

            lblMode.Visible = false;

            // With no FileNamePath the title still gets the colon, as in "Enter Password: ".
            string fname = String.IsNullOrEmpty(FileNamePath) ? String.Empty : Path.GetFileName(FileNamePath);
            Text = String.Format("{0}: {1}", title, Path.GetFileName(fname));

            HandleActivation();
            }

        public static string HashPassword(string sPassword, EHash ehsh)
            {
            string hashresult = null;

            switch(ehsh)
                {
                case EHash.SHA2 :
                    hashresult = ZenraTra.Encryption.ShaHash.SHA2HashEncodeString(
                                            sPassword, 
                                            ShaHash.EncodeStyle.Hex
                                            );
                    break;

                case EHash.SHA512 :
                    hashresult = ZenraTra.Encryption.ShaHash.SHA512HashStringToHex(sPassword);
                     break;
                }

            // Any EHash value not handled above leaves the result null.
            return hashresult;

            }

        private bool HasBeenShown { get; set; }

        private void FormPassword_Shown(object sender, EventArgs e)
            {
            // The flag keeps a later Shown event from resetting the height or focus.
            if(!HasBeenShown)
                {
                HasBeenShown = true;

                Height = FullWindowHeight;
                tbxPassword.Focus();
                }
            }

        /// <summary>
        /// With MinimumLength 6, "abcde" fails and "abcdef" passes; null and empty text always
        /// fail.
        /// </summary>
        private bool IsLengthOK(string stxt)
            {
            return 
                    !String.IsNullOrEmpty(stxt) &&
                    stxt.Length >= MinimumLength;
            }

        private bool IsLengthOK(TextBox tbx)
            {
            return IsLengthOK(tbx.Text);
            }

        private bool PasswordMatchesOldPassword(TextBox tbx)
            {
            return 
                    IsLengthOK(tbx) &&
                    tbx.Text == OldPassword;
            }

        private bool PasswordHashMatches(TextBox tbx)
        {
            if (!IsLengthOK(tbx.Text)) return false;
            // Ignoring stored hashes accepts any text of valid length.
            if (IgnoreStoredPasswordHashes) return true;

            // The comparison is an exact string match, so StoredPasswordHash must be in the same
            // text form, and from the same HashType, that HashPassword produces.
            string tbxhash = HashPassword(tbx.Text, HashType);

            return tbxhash == StoredPasswordHash;
        }

        private bool HavePasswordHash()
        {
            return IgnoreStoredPasswordHashes ? false : !String.IsNullOrEmpty(StoredPasswordHash);
        }

        /// <summary>
        /// Compares against OldPassword when one was given, and otherwise against the stored hash.
        /// </summary>
        private bool PasswordMatches(TextBox tbx)
            {
            return String.IsNullOrEmpty(OldPassword) ? 
                                    PasswordHashMatches(tbx) :
                                    PasswordMatchesOldPassword(tbx);
            }

        private void HandleActivation()
            {
            // Update display
            //
            tbxPassword.PasswordChar = ckbxDisplay.Checked ? '\0' : PasswordMaskCharacter;
            // Both boxes share one mask, which '\0' turns off while Show is ticked.
            tbxNewPassword.PasswordChar = tbxPassword.PasswordChar;

            // Initial states
            // 
            bool bLengthOK = false;
            bool bEnableOK = false;
            bool bHavePasswordHash = !String.IsNullOrEmpty(StoredPasswordHash);

            // Mode specific tests
            //
            switch(Mode)
                {
                case EMode.VerifyPassword :
                    bLengthOK    = IsLengthOK(tbxPassword);
                    bEnableOK = bLengthOK && PasswordMatchesOldPassword(tbxPassword);
                    // Copying bEnableOK into bLengthOK makes a correct current password close the
                    // dialog straight away through the block at the end.
                    bLengthOK = bEnableOK;
                    break;
                
                case EMode.NewPassword :
                    // bLengthOK stays false here, so this mode never auto-closes and the user must
                    // press OK.
                    bEnableOK = IsLengthOK(tbxNewPassword) && IsLengthOK(tbxPassword) &&
                                PasswordMatchesOldPassword(tbxPassword);
                    break;

                case EMode.QueryPassword :
                    bEnableOK = IsLengthOK(tbxPassword);
                    if(bEnableOK)
                        {
                        // With a usable stored hash, a matching entry closes the dialog at once;
                        // without one, only the OK button accepts.
                        if(HavePasswordHash())
                            bEnableOK = bLengthOK = PasswordHashMatches(tbxPassword);
                        }
                    break;
                }

            // Update button state
            //
            butnOK.Enabled = bEnableOK;

            // Handle query mode condition
            //
            if(bLengthOK)
                {
                Password = tbxPassword.Text;
                // Setting DialogResult on a modal form closes it, so this runs on the keystroke
                // that completes a match.
                DialogResult = DialogResult.OK;
                }
            }

        public EMode Mode { get; private set; }
        public int MinimumLength { get; set; }

        public string Password { get; private set; }
        public string OldPassword { get; private set; }

        public string FileNamePath { get; set; }

        /// <summary>
        /// Read by HandleActivation on every change, so set it before the form is shown.
        /// </summary>
        public string StoredPasswordHash { get; set; }
        public bool IgnoreStoredPasswordHashes { get; set; }

        public EHash HashType { get; set; }

        /// <summary>
        /// In VerifyPassword, OK is enabled only after a match has already set Password and closed
        /// the dialog, so nothing is set here for that mode.
        /// </summary>
        private void butnOK_Click(object sender, EventArgs e)
            {
            // With a stored hash in use in QueryPassword, Password is only set by the auto-accept
            // path in HandleActivation.
            if(Mode == EMode.NewPassword) Password = tbxNewPassword.Text;
            else if (Mode == EMode.QueryPassword && 
                !HavePasswordHash()) Password = tbxPassword.Text;

            DialogResult = DialogResult.OK;
            }

        private void ckbxDisplay_CheckedChanged(object sender, EventArgs e)
            {
            HandleActivation();
            }

        private void tbxPassword_TextChanged(object sender, EventArgs e)
            {
            HandleActivation();
            }

        private void tbxNewPassword_TextChanged(object sender, EventArgs e)
            {
            HandleActivation();
            }

        /// <summary>
        /// Saved in Load from the designer's '*', so the mask can be restored after Show is
        /// unticked.
        /// </summary>
        private char PasswordMaskCharacter { get; set; }
        private int FullWindowHeight { get; set; }
        private string OriginalTitle { get; set; }
        }
    }
