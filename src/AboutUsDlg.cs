using System;
using AppKit;
using Foundation;

namespace MacMBoxExport
{
    public partial class AboutUsDlg : NSViewController
    {
        private NSViewController _presentor;
        public NSViewController Presentor
        {
            get { return _presentor; }
            set { _presentor = value; }
        }

        #region Constructors

        // Called when created from unmanaged code
        public AboutUsDlg(IntPtr handle) : base(handle)
        {
        }

        public AboutUsDlg()
            : base()
        {
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            try
            {
                ProdNameLabelText.StringValue = Constants.PRODUCTNAMEFORIMAGE1;
                // Window is null when the view is not yet attached to a window, so the zoom button
                // is hidden only if a window exists.
                if (View.Window != null)
                    View.Window.StandardWindowButton(NSWindowButton.ZoomButton).Hidden = true;

                Text1.StringValue = Constants.ABOUTUS_VERSION;
                Text2.StringValue = Constants.ABOUTUS_COPYRIGHT;
            }
            catch (Exception ex)
            {
                String strExp = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strExp + " in AboutUsDlg.ViewWillAppear");
            }
        }

        public override void ViewWillDisappear()
        {
            base.ViewWillDisappear();
        }

        #endregion

        public override void LoadView()
        {
            base.LoadView();
        }

        partial void AboutBoxURL1(NSObject sender)
        {
            try
            {
                // Process.Start receives the address string directly; any exception it throws is
                // logged under a short tag rather than shown to the user.
                System.Diagnostics.Process.Start(Constants.WEBSITE);
            }
            catch (Exception ex)
            {
                String strExp = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strExp + " in AUD.001 func");
            }
        }

        partial void AboutBoxURL2(NSObject sender)
        {
            try
            {
                System.Diagnostics.Process.Start(Constants.SUPPORTURL);
            }
            catch (Exception ex)
            {
                String strExp = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strExp + " in AUD.001 func");
            }
        }

        partial void AboutBoxURL3(NSObject sender)
        {
            try
            {
                System.Diagnostics.Process.Start(Constants.BUYURL);
            }
            catch (Exception ex)
            {
                String strExp = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strExp + " in AUD.001 func");
            }
        }

        partial void OkButtonClick(NSObject sender)
        {
            Presentor.DismissViewController(this);
        }
    }
}
