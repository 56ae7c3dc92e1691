using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using System.Collections.Generic;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.UI
{
    #region WizardPagesList Class

    /// <summary>
    /// This class defines a list of Wizard Controller cycle pages.
    /// </summary>
    public class WizardPagesList : CustomList<AbstractPageModel>
    {
        #region Constructor

        /// <summary>
        /// This method implements the default constructor for a constructor class.
        /// </summary>
        public WizardPagesList()
            : base()
        {
        }

        /// <summary>
        /// This method implements the constructor for a constructor class.
        /// </summary>
        /// <param name="collection">Collection of Wizard pages.</param>
        public WizardPagesList(IEnumerable<AbstractPageModel> collection)
            : base(collection)
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// This method moves to the previous page, based on where the controller is at 
        /// the moment.
        /// </summary>
        /// <returns>Flag indicating if successfully moved to the previous page</returns>
        public override bool MoveBack()
        {
            //Move to the previous page
            bool flagSuccess = base.MoveBack();

            //Update the page type, as required
            UpdatePageType();

            // MoveBack never sets PreviousModel, so the page reached keeps the link it got when it
            // was entered going forward.
            return flagSuccess;
        }

        /// <summary>
        /// This method moves to the next page, based on where the controller is at 
        /// at this moment.
        /// </summary>
        /// <returns>Flag indicating if the controller moved to the next page successfuly</returns>
        public override bool MoveNext()
        {
            //Move to the next page
            bool flagSuccess = base.MoveNext();

            //Update the page type as required
            UpdatePageType();

            //Update the previous page as required
            UpdatePreviousModel(CurrentIndex - 1);

            // The type and link are updated even when the move fails. The link then points one
            // index below the page that stays current.
            return flagSuccess;
        }

        /// <summary>
        /// This method updates the current page after the active index was moved 
        /// from the passed in index.
        /// </summary>
        /// <param name="fromIndex">Previous index</param>
        public void MoveToPage(int fromIndex)
        {
            //Update the page type as required
            UpdatePageType();

            //Update the previous page as required
            UpdatePreviousModel(fromIndex);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// This method updates the page type, as required.
        /// </summary>
        private void UpdatePageType()
        {
            // When Current is null, for example on an empty list, the page type is left untouched.
            if (null != Current)
            {
                //Current model is the first page
                if (0 == CurrentIndex)
                {
                    // Index 0 is checked first, so the first page is always FirstPage even if it
                    // is also a download or processing page.
                    Current.PageType = WizardPageType.FirstPage;
                }
                //Current model is a download page
                else if (Current.IsDownloadPage)
                {
                    Current.PageType = WizardPageType.DownloadPage;
                }
                //Current model is a processing page
                else if (Current.IsProcessingPage)
                {
                    Current.PageType = WizardPageType.ProcessingPage;
                }
                //Current model is the last page
                else if (Count - 1 == CurrentIndex)
                {
                    // Download and processing are checked before this, so a last page with either
                    // flag keeps that type instead of LastPage.
                    Current.PageType = WizardPageType.LastPage;
                }
                //Current model is an intermediate page
                else
                {
                    Current.PageType = WizardPageType.IntermediatePage;
                }
            }
        }

        /// <summary>
        /// This method updates the previous page of the current page.
        /// </summary>
        /// <param name="prevIndex">Index of the previous page.</param>
        private void UpdatePreviousModel(int prevIndex)
        {
            if (null != Current)
            {
                //Current model is the first page, hence it does not have a previous page.
                if (0 == CurrentIndex)
                {
                    Current.PreviousModel = null;
                }
                else
                {
                    // Only the current page's link is set, and it points at prevIndex, so after a
                    // jump it names the page the user came from rather than the page just before
                    // it in the list. The caller must pass an index that is still inside the list.
                    Current.PreviousModel = this[prevIndex];
                }
            }
        }

        #endregion
    }
    #endregion
}
