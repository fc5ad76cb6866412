using Foundation;

namespace PDFSplitMerge
{
    [Register("ViewController")]
    partial class ViewController
    {
        [Outlet]
        AppKit.NSButton activateToolBar { get; set; }

        [Outlet]
        AppKit.NSButton addFilesBtn { get; set; }

        [Outlet]
        AppKit.NSButton backButton { get; set; }

        [Outlet]
        AppKit.NSBox boxPagerange { get; set; }

        [Outlet]
        AppKit.NSButton buy_toolbar { get; set; }

        [Outlet]
        AppKit.NSButton buyToolbarClick { get; set; }

        [Outlet]
        AppKit.NSTextField currentfileLbl { get; set; }

        [Outlet]
        AppKit.NSTabViewItem destinationTab { get; set; }

        [Outlet]
        AppKit.NSTableView FileList { get; set; }

        [Outlet]
        AppKit.NSTextField filesizeLbl { get; set; }

        [Outlet]
        AppKit.NSTextField fromPage { get; set; }

        [Outlet]
        AppKit.NSStepper fromStepper { get; set; }

        [Outlet]
        AppKit.NSTableView hello { get; set; }

        [Outlet]
        AppKit.NSButton help_toolbar { get; set; }

        [Outlet]
        AppKit.NSBox initializingPnl { get; set; }

        [Outlet]
        AppKit.NSTextField itemCountLbl { get; set; }

        [Outlet]
        AppKit.NSProgressIndicator mainProgressBar { get; set; }

        [Outlet]
        AppKit.NSButton mergeBtn { get; set; }

        [Outlet]
        AppKit.NSTextField mergeCurrentFileLbl { get; set; }

        [Outlet]
        AppKit.NSButton mergedestChangeBtn { get; set; }

        [Outlet]
        AppKit.NSTextField mergedestinationPathTextBox { get; set; }

        [Outlet]
        AppKit.NSTabViewItem mergeDestinationTab { get; set; }

        [Outlet]
        AppKit.NSTabView mergedProgressTab { get; set; }

        [Outlet]
        AppKit.NSTextField mergefileSize { get; set; }

        [Outlet]
        AppKit.NSBox mergeInitializingPanel { get; set; }

        [Outlet]
        AppKit.NSButton mergeintoExistingChkBox { get; set; }

        [Outlet]
        AppKit.NSTextField mergeItemCount { get; set; }

        [Outlet]
        AppKit.NSProgressIndicator mergeMainProgressBar { get; set; }

        [Outlet]
        AppKit.NSTextField mergeNoteLbl { get; set; }

        [Outlet]
        AppKit.NSButton mergePDFPageRange { get; set; }

        [Outlet]
        AppKit.NSTextField mergePdfPageRangeTextbox { get; set; }

        [Outlet]
        AppKit.NSTabViewItem mergeProcessTab { get; set; }

        [Outlet]
        AppKit.NSBox mergeProgressPanel { get; set; }

        [Outlet]
        AppKit.NSButton mergeradioButton { get; set; }

        [Outlet]
        AppKit.NSTabViewItem mergeTab { get; set; }

        [Outlet]
        AppKit.NSButton moreBtn { get; set; }

        [Outlet]
        AppKit.NSTextField moreLbl { get; set; }

        [Outlet]
        AppKit.NSButton NewPdfChkBox { get; set; }

        [Outlet]
        AppKit.NSButton nextButton { get; set; }

        [Outlet]
        AppKit.NSTextField noteLbl { get; set; }

        [Outlet]
        AppKit.NSTableColumn PasswordColumn { get; set; }

        [Outlet]
        AppKit.NSTabViewItem processTab { get; set; }

        [Outlet]
        AppKit.NSBox progressPanel { get; set; }

        [Outlet]
        AppKit.NSTabView progressTab { get; set; }

        [Outlet]
        AppKit.NSButton removeallButton { get; set; }

        [Outlet]
        AppKit.NSButton removeButton { get; set; }

        [Outlet]
        AppKit.NSTextField savingLocationbox { get; set; }

        [Outlet]
        AppKit.NSTableColumn SelectedFilesColumn { get; set; }

        [Outlet]
        AppKit.NSTabViewItem selectTab { get; set; }

        [Outlet]
        AppKit.NSTableColumn SizeColumn { get; set; }

        [Outlet]
        AppKit.NSButton splitBtn { get; set; }

        [Outlet]
        AppKit.NSButton splitbyEvenPages { get; set; }

        [Outlet]
        AppKit.NSButton splitbyOddPages { get; set; }

        [Outlet]
        AppKit.NSButton splitbyPage { get; set; }

        [Outlet]
        AppKit.NSButton splitbyPageRange { get; set; }

        [Outlet]
        AppKit.NSTextField splitbyPageTextBox { get; set; }

        [Outlet]
        AppKit.NSButton splitbySize { get; set; }

        [Outlet]
        AppKit.NSButton splitintoSinglePages { get; set; }

        [Outlet]
        AppKit.NSButton splitMergedPDF { get; set; }

        [Outlet]
        AppKit.NSTextField splitmergedTextBox { get; set; }

        [Outlet]
        AppKit.NSBox splitoptionBox { get; set; }

        [Outlet]
        AppKit.NSButton splitRadioButton { get; set; }

        [Outlet]
        AppKit.NSTextField splitsizeTextBox { get; set; }

        [Outlet]
        AppKit.NSTabViewItem splitTab { get; set; }

        [Outlet]
        AppKit.NSButton stopButton { get; set; }

        [Outlet]
        AppKit.NSTabView tabView { get; set; }

        [Outlet]
        AppKit.NSTextField toLabel { get; set; }

        [Outlet]
        AppKit.NSTextField toPage { get; set; }

        [Outlet]
        AppKit.NSStepper toStepper { get; set; }

        [Action("aboutToolbarClick:")]
        partial void aboutToolbarClick(Foundation.NSObject sender);

        [Action("activareToolbarClick:")]
        partial void activareToolbarClick(Foundation.NSObject sender);

        [Action("addFiles_click:")]
        partial void addFiles_click(Foundation.NSObject sender);

        [Action("addFolders_Click:")]
        partial void addFolders_Click(Foundation.NSObject sender);

        [Action("backButtonClick:")]
        partial void backButtonClick(Foundation.NSObject sender);

        [Action("buytoolbarclick:")]
        partial void buytoolbarclick(Foundation.NSObject sender);

        [Action("fromStepperAction:")]
        partial void fromStepperAction(Foundation.NSObject sender);

        [Action("helpToolbarClick:")]
        partial void helpToolbarClick(Foundation.NSObject sender);

        [Action("mergeBtnClick:")]
        partial void mergeBtnClick(Foundation.NSObject sender);

        [Action("mergeDestinationBtnClick:")]
        partial void mergeDestinationBtnClick(Foundation.NSObject sender);

        [Action("mergeintoExistingAction:")]
        partial void mergeintoExistingAction(Foundation.NSObject sender);

        [Action("mergePdfCheckBoxAction:")]
        partial void mergePdfCheckBoxAction(Foundation.NSObject sender);

        [Action("mergePushButton:")]
        partial void mergePushButton(Foundation.NSObject sender);

        [Action("moreBtnClick:")]
        partial void moreBtnClick(Foundation.NSObject sender);

        [Action("newPdfCheckBoxAction:")]
        partial void newPdfCheckBoxAction(Foundation.NSObject sender);

        [Action("nextButton_Click:")]
        partial void nextButton_Click(Foundation.NSObject sender);

        [Action("removeallButton_Click:")]
        partial void removeallButton_Click(Foundation.NSObject sender);

        [Action("removeButton_Click:")]
        partial void removeButton_Click(Foundation.NSObject sender);

        [Action("splitButtonClick:")]
        partial void splitButtonClick(Foundation.NSObject sender);

        [Action("splitbyEvenPageAction:")]
        partial void splitbyEvenPageAction(Foundation.NSObject sender);

        [Action("splitbyOddPagesAction:")]
        partial void splitbyOddPagesAction(Foundation.NSObject sender);

        [Action("splitbyPageAction:")]
        partial void splitbyPageAction(Foundation.NSObject sender);

        [Action("splitbyRangeAction:")]
        partial void splitbyRangeAction(Foundation.NSObject sender);

        [Action("splitbySizeAction:")]
        partial void splitbySizeAction(Foundation.NSObject sender);

        [Action("splitintoSinglePagesAction:")]
        partial void splitintoSinglePagesAction(Foundation.NSObject sender);

        [Action("splitmergePDFAction:")]
        partial void splitmergePDFAction(Foundation.NSObject sender);

        [Action("splitPushButton:")]
        partial void splitPushButton(Foundation.NSObject sender);

        [Action("stopButtonClick:")]
        partial void stopButtonClick(Foundation.NSObject sender);

        [Action("toStepperAction:")]
        partial void toStepperAction(Foundation.NSObject sender);

        void ReleaseDesignerOutlets()
        {
            if (activateToolBar != null) { activateToolBar.Dispose(); activateToolBar = null; }
            if (addFilesBtn != null) { addFilesBtn.Dispose(); addFilesBtn = null; }
            if (backButton != null) { backButton.Dispose(); backButton = null; }
            if (boxPagerange != null) { boxPagerange.Dispose(); boxPagerange = null; }
            if (buy_toolbar != null) { buy_toolbar.Dispose(); buy_toolbar = null; }
            if (buyToolbarClick != null) { buyToolbarClick.Dispose(); buyToolbarClick = null; }
            if (currentfileLbl != null) { currentfileLbl.Dispose(); currentfileLbl = null; }
            if (destinationTab != null) { destinationTab.Dispose(); destinationTab = null; }
            if (FileList != null) { FileList.Dispose(); FileList = null; }
            if (filesizeLbl != null) { filesizeLbl.Dispose(); filesizeLbl = null; }
            if (fromPage != null) { fromPage.Dispose(); fromPage = null; }
            if (fromStepper != null) { fromStepper.Dispose(); fromStepper = null; }
            if (hello != null) { hello.Dispose(); hello = null; }
            if (help_toolbar != null) { help_toolbar.Dispose(); help_toolbar = null; }
            if (initializingPnl != null) { initializingPnl.Dispose(); initializingPnl = null; }
            if (itemCountLbl != null) { itemCountLbl.Dispose(); itemCountLbl = null; }
            if (mainProgressBar != null) { mainProgressBar.Dispose(); mainProgressBar = null; }
            if (mergeBtn != null) { mergeBtn.Dispose(); mergeBtn = null; }
            if (mergeCurrentFileLbl != null) { mergeCurrentFileLbl.Dispose(); mergeCurrentFileLbl = null; }
            if (mergedestChangeBtn != null) { mergedestChangeBtn.Dispose(); mergedestChangeBtn = null; }
            if (mergedestinationPathTextBox != null) { mergedestinationPathTextBox.Dispose(); mergedestinationPathTextBox = null; }
            if (mergeDestinationTab != null) { mergeDestinationTab.Dispose(); mergeDestinationTab = null; }
            if (mergedProgressTab != null) { mergedProgressTab.Dispose(); mergedProgressTab = null; }
            if (mergefileSize != null) { mergefileSize.Dispose(); mergefileSize = null; }
            if (mergeInitializingPanel != null) { mergeInitializingPanel.Dispose(); mergeInitializingPanel = null; }
            if (mergeintoExistingChkBox != null) { mergeintoExistingChkBox.Dispose(); mergeintoExistingChkBox = null; }
            if (mergeItemCount != null) { mergeItemCount.Dispose(); mergeItemCount = null; }
            if (mergeMainProgressBar != null) { mergeMainProgressBar.Dispose(); mergeMainProgressBar = null; }
            if (mergeNoteLbl != null) { mergeNoteLbl.Dispose(); mergeNoteLbl = null; }
            if (mergePDFPageRange != null) { mergePDFPageRange.Dispose(); mergePDFPageRange = null; }
            if (mergePdfPageRangeTextbox != null) { mergePdfPageRangeTextbox.Dispose(); mergePdfPageRangeTextbox = null; }
            if (mergeProcessTab != null) { mergeProcessTab.Dispose(); mergeProcessTab = null; }
            if (mergeProgressPanel != null) { mergeProgressPanel.Dispose(); mergeProgressPanel = null; }
            if (mergeradioButton != null) { mergeradioButton.Dispose(); mergeradioButton = null; }
            if (mergeTab != null) { mergeTab.Dispose(); mergeTab = null; }
            if (moreBtn != null) { moreBtn.Dispose(); moreBtn = null; }
            if (moreLbl != null) { moreLbl.Dispose(); moreLbl = null; }
            if (NewPdfChkBox != null) { NewPdfChkBox.Dispose(); NewPdfChkBox = null; }
            if (nextButton != null) { nextButton.Dispose(); nextButton = null; }
            if (noteLbl != null) { noteLbl.Dispose(); noteLbl = null; }
            if (PasswordColumn != null) { PasswordColumn.Dispose(); PasswordColumn = null; }
            if (processTab != null) { processTab.Dispose(); processTab = null; }
            if (progressPanel != null) { progressPanel.Dispose(); progressPanel = null; }
            if (progressTab != null) { progressTab.Dispose(); progressTab = null; }
            if (removeallButton != null) { removeallButton.Dispose(); removeallButton = null; }
            if (removeButton != null) { removeButton.Dispose(); removeButton = null; }
            if (savingLocationbox != null) { savingLocationbox.Dispose(); savingLocationbox = null; }
            if (SelectedFilesColumn != null) { SelectedFilesColumn.Dispose(); SelectedFilesColumn = null; }
            if (selectTab != null) { selectTab.Dispose(); selectTab = null; }
            if (SizeColumn != null) { SizeColumn.Dispose(); SizeColumn = null; }
            if (splitBtn != null) { splitBtn.Dispose(); splitBtn = null; }
            if (splitbyEvenPages != null) { splitbyEvenPages.Dispose(); splitbyEvenPages = null; }
            if (splitbyOddPages != null) { splitbyOddPages.Dispose(); splitbyOddPages = null; }
            if (splitbyPage != null) { splitbyPage.Dispose(); splitbyPage = null; }
            if (splitbyPageRange != null) { splitbyPageRange.Dispose(); splitbyPageRange = null; }
            if (splitbyPageTextBox != null) { splitbyPageTextBox.Dispose(); splitbyPageTextBox = null; }
            if (splitbySize != null) { splitbySize.Dispose(); splitbySize = null; }
            if (splitintoSinglePages != null) { splitintoSinglePages.Dispose(); splitintoSinglePages = null; }
            if (splitMergedPDF != null) { splitMergedPDF.Dispose(); splitMergedPDF = null; }
            if (splitmergedTextBox != null) { splitmergedTextBox.Dispose(); splitmergedTextBox = null; }
            if (splitoptionBox != null) { splitoptionBox.Dispose(); splitoptionBox = null; }
            if (splitRadioButton != null) { splitRadioButton.Dispose(); splitRadioButton = null; }
            if (splitsizeTextBox != null) { splitsizeTextBox.Dispose(); splitsizeTextBox = null; }
            if (splitTab != null) { splitTab.Dispose(); splitTab = null; }
            if (stopButton != null) { stopButton.Dispose(); stopButton = null; }
            if (tabView != null) { tabView.Dispose(); tabView = null; }
            if (toLabel != null) { toLabel.Dispose(); toLabel = null; }
            if (toPage != null) { toPage.Dispose(); toPage = null; }
            if (toStepper != null) { toStepper.Dispose(); toStepper = null; }
        }
    }
}
