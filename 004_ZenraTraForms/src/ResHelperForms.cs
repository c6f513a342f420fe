using System;
using System.Windows.Forms;
using ZenraTra.General;

namespace ZenraTra.Forms
{
    /// <summary>
    /// This subclass modifies the resource handler to determine the
    /// default namespace of resources associated with the application.
    /// Since the .resources file name is not necessarily the same as
    /// the form's class, there is no otherway for the application to
    /// figure out the resource needs.  This subclass will use the 
    /// form hierarchy to attempt to figure out what the namespace is.
    /// </summary>
    public class ResHelperForms : ResHelper
    {
        /// <summary>
        /// The namespace is worked out once, at construction. If no form is open yet, null is
        /// passed to the base.
        /// </summary>
        public ResHelperForms() : base(DefaultNamespace())
        {}

        /// <summary>
        /// Juice this subclass up until the first namespace identifier.  This
        /// may not be the desired namespace, but it is likely to be giving the
        /// form the application has.  
        /// </summary>
        /// <returns></returns>
        public static string DefaultNamespace()
        {
            string result = null;
            // Only the first form in OpenForms is examined. The loop breaks straight after it.
            foreach (Form form in Application.OpenForms)
            {
                Type type = form.GetType();
                result = type.Namespace;
                break;
            }
            return result;
        }
    }

}
