/*
 * Records on a DTSPrintDocument whether starting a print job was cancelled, so that the document
 * then cancels each page-settings query.
 */
using System.Drawing.Printing;

namespace DTSMonitor
{
    public class DTSPrintController : StandardPrintController
    {
        public DTSPrintController () : base()
        {
        }

        /// <summary>
        /// A start counts as cancelled when the base start sets e.Cancel or throws Win32Exception.
        /// The flag is written on every start, so a later successful start clears it.
        /// </summary>
        public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
        {
            bool bCancel = false;
            try
            {
                base.OnStartPrint(document, e);
                bCancel = e.Cancel;
            }
            catch (System.ComponentModel.Win32Exception)
            {
                bCancel = true;
            }

            if (document is DTSPrintDocument)
            {
                (document as DTSPrintDocument).UserCancelled = bCancel;
            }
        }
    }

    public class DTSPrintDocument : PrintDocument
    {
        private bool m_userCancelled;

        public DTSPrintDocument() : base()
        {
            m_userCancelled = false;
        }

        public bool UserCancelled
        {
            get
            {
                return m_userCancelled;
            }
            set
            {
                m_userCancelled = value;
            }
        }

        /// <summary>
        /// The flag is copied into the query's Cancel after the base handler has run.
        /// </summary>
        protected override void OnQueryPageSettings(QueryPageSettingsEventArgs e)
        {
            base.OnQueryPageSettings(e);
            e.Cancel = UserCancelled;
        }
    }
}
