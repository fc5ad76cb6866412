using Foundation;

namespace PDFSplitMerge
{
    partial class PasswordBoxController
    {
        [Outlet]
        AppKit.NSSecureTextField passwordTextBox { get; set; }

        [Outlet]
        AppKit.NSTextField pdfFileLbl { get; set; }

        [Outlet]
        AppKit.NSSecureTextField pdfPasswordTextBox { get; set; }

        [Outlet]
        AppKit.NSButton skipButton { get; set; }

        [Action("okButtonClick:")]
        partial void okButtonClick(Foundation.NSObject sender);

        [Action("skipButtonClick:")]
        partial void skipButtonClick(Foundation.NSObject sender);

        void ReleaseDesignerOutlets()
        {
            if (pdfFileLbl != null)
            {
                pdfFileLbl.Dispose();
                pdfFileLbl = null;
            }

            if (pdfPasswordTextBox != null)
            {
                pdfPasswordTextBox.Dispose();
                pdfPasswordTextBox = null;
            }

            if (passwordTextBox != null)
            {
                passwordTextBox.Dispose();
                passwordTextBox = null;
            }

            if (skipButton != null)
            {
                skipButton.Dispose();
                skipButton = null;
            }
        }
    }

    partial class AboutUsViewController
    {
        [Outlet]
        AppKit.NSButton closeBtn { get; set; }

        [Outlet]
        AppKit.NSButton emailLink { get; set; }

        [Outlet]
        AppKit.NSButton websiteLink { get; set; }

        [Action("closeBtnClick:")]
        partial void closeBtnClick(Foundation.NSObject sender);

        [Action("emailLinkAction:")]
        partial void emailLinkAction(Foundation.NSObject sender);

        [Action("websiteLinkAction:")]
        partial void websiteLinkAction(Foundation.NSObject sender);

        void ReleaseDesignerOutlets()
        {
            if (websiteLink != null)
            {
                websiteLink.Dispose();
                websiteLink = null;
            }

            if (emailLink != null)
            {
                emailLink.Dispose();
                emailLink = null;
            }

            if (closeBtn != null)
            {
                closeBtn.Dispose();
                closeBtn = null;
            }
        }
    }

    partial class ActivationViewController
    {
        [Outlet]
        AppKit.NSButton applyButton { get; set; }

        [Outlet]
        AppKit.NSButton cancelButton { get; set; }

        [Outlet]
        AppKit.NSTextField emailAddress { get; set; }

        [Outlet]
        AppKit.NSTextField licenseKey { get; set; }

        [Action("applubuttonClick:")]
        partial void applubuttonClick(Foundation.NSObject sender);

        [Action("cancelButtonClick:")]
        partial void cancelButtonClick(Foundation.NSObject sender);

        void ReleaseDesignerOutlets()
        {
            if (applyButton != null)
            {
                applyButton.Dispose();
                applyButton = null;
            }

            if (cancelButton != null)
            {
                cancelButton.Dispose();
                cancelButton = null;
            }

            if (emailAddress != null)
            {
                emailAddress.Dispose();
                emailAddress = null;
            }

            if (licenseKey != null)
            {
                licenseKey.Dispose();
                licenseKey = null;
            }
        }
    }
}
