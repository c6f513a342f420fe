/*
 * Registers or unregisters the .dw2xz file association through the DocumentApplication base, using
 * a single document type built from DW2Doc.StandardExtension with the icon Images\Wallet.ico.
 */
using System;
using System.Windows.Forms;
using ZenraTra.Config;
using ZenraTra.General;
using ZenraTra.Forms;

namespace DataWallet2
{
    public class DW2DocumentRegistrar : DocumentApplication
    {
        public DW2DocumentRegistrar()
            : base(theDocTypes)
        {
        }

        private bool RegisterDocumentsAdmin(bool bRegister)
        {
            if (!bRegister)
                return Unregister();
            return Register();
        }

        /// <summary>
        /// Requires administrator rights. Every failure, including a missing privilege and any
        /// exception from the base, is reported as false with a message in sErrorMsg; sErrorMsg
        /// stays null only on success.
        /// </summary>
        public bool PerformDocumentRegistration(bool bRegister, out string sErrorMsg)
        {
            bool bResult = false;
            sErrorMsg = null;
            try
            {
                if (!DataWallet2Main.HaveAdministratorPrivilege)
                    throw new ApplicationException("This operation requires 'Admin' privilege level. Please rerun program and choose 'Run as Administrator'.");
                bResult = RegisterDocumentsAdmin(bRegister);
                if (!bResult)
                    sErrorMsg = "Error during de/registration";
            }

            catch (Exception ex)
            {
                sErrorMsg = ex.Message;
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// Static, so it is initialized before the instance constructor passes it to the base.
        /// </summary>
        protected static RegHandler.DocType[] theDocTypes =
        {
                new RegHandler.DocType(DW2Doc.StandardExtension, "DataWallet2.Encrypted", "DataWallet2 Encrypted Document", 0, System.IO.Path.Combine("Images", "Wallet.ico"))
        };
    }
}
