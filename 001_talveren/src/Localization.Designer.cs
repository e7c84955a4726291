namespace talveren {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Localization {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Localization() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("talveren.Localization", typeof(Localization).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string actionsDefaultSource_Clipboard {
            get {
                return ResourceManager.GetString("actionsDefaultSource_Clipboard", resourceCulture);
            }
        }
        
        internal static string actionsDefaultSource_Email {
            get {
                return ResourceManager.GetString("actionsDefaultSource_Email", resourceCulture);
            }
        }
        
        internal static string AllRightsReserved {
            get {
                return ResourceManager.GetString("AllRightsReserved", resourceCulture);
            }
        }
        
        internal static string applicationURL {
            get {
                return ResourceManager.GetString("applicationURL", resourceCulture);
            }
        }
        
        internal static string archivedAttachments {
            get {
                return ResourceManager.GetString("archivedAttachments", resourceCulture);
            }
        }
        
        internal static string btnAddArchivingTemplatesContainer {
            get {
                return ResourceManager.GetString("btnAddArchivingTemplatesContainer", resourceCulture);
            }
        }
        
        internal static string btnBack {
            get {
                return ResourceManager.GetString("btnBack", resourceCulture);
            }
        }
        
        internal static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }
        
        internal static string btnClear {
            get {
                return ResourceManager.GetString("btnClear", resourceCulture);
            }
        }
        
        internal static string btnClose {
            get {
                return ResourceManager.GetString("btnClose", resourceCulture);
            }
        }
        
        internal static string btnCopyArchivingTemplate {
            get {
                return ResourceManager.GetString("btnCopyArchivingTemplate", resourceCulture);
            }
        }
        
        internal static string btnEditArchivingTemplate {
            get {
                return ResourceManager.GetString("btnEditArchivingTemplate", resourceCulture);
            }
        }
        
        internal static string btnEditAutoArchiveFolder {
            get {
                return ResourceManager.GetString("btnEditAutoArchiveFolder", resourceCulture);
            }
        }
        
        internal static string btnEditRule {
            get {
                return ResourceManager.GetString("btnEditRule", resourceCulture);
            }
        }
        
        internal static string btnExpertSearch {
            get {
                return ResourceManager.GetString("btnExpertSearch", resourceCulture);
            }
        }
        
        internal static string btnMoveDownArchivingTemplate {
            get {
                return ResourceManager.GetString("btnMoveDownArchivingTemplate", resourceCulture);
            }
        }
        
        internal static string btnMoveUpArchivingTemplate {
            get {
                return ResourceManager.GetString("btnMoveUpArchivingTemplate", resourceCulture);
            }
        }
        
        internal static string btnNewArchivingTemplate {
            get {
                return ResourceManager.GetString("btnNewArchivingTemplate", resourceCulture);
            }
        }
        
        internal static string btnNewArchivingTemplatesContainer {
            get {
                return ResourceManager.GetString("btnNewArchivingTemplatesContainer", resourceCulture);
            }
        }
        
        internal static string btnNewAutoArchiveFolder {
            get {
                return ResourceManager.GetString("btnNewAutoArchiveFolder", resourceCulture);
            }
        }
        
        internal static string btnNewRule {
            get {
                return ResourceManager.GetString("btnNewRule", resourceCulture);
            }
        }
        
        internal static string btnNext {
            get {
                return ResourceManager.GetString("btnNext", resourceCulture);
            }
        }
        
        internal static string btnOK {
            get {
                return ResourceManager.GetString("btnOK", resourceCulture);
            }
        }
        
        internal static string btnOpenAppointmentOptions {
            get {
                return ResourceManager.GetString("btnOpenAppointmentOptions", resourceCulture);
            }
        }
        
        internal static string btnOpenContactOptions {
            get {
                return ResourceManager.GetString("btnOpenContactOptions", resourceCulture);
            }
        }
        
        internal static string btnOpenJournalOptions {
            get {
                return ResourceManager.GetString("btnOpenJournalOptions", resourceCulture);
            }
        }
        
        internal static string btnOpenTaskOptions {
            get {
                return ResourceManager.GetString("btnOpenTaskOptions", resourceCulture);
            }
        }
        
        internal static string btnQuickSearch {
            get {
                return ResourceManager.GetString("btnQuickSearch", resourceCulture);
            }
        }
        
        internal static string btnRegister {
            get {
                return ResourceManager.GetString("btnRegister", resourceCulture);
            }
        }
        
        internal static string btnRegistration {
            get {
                return ResourceManager.GetString("btnRegistration", resourceCulture);
            }
        }
        
        internal static string btnRemoveArchivingTemplate {
            get {
                return ResourceManager.GetString("btnRemoveArchivingTemplate", resourceCulture);
            }
        }
        
        internal static string btnRemoveArchivingTemplatesContainer {
            get {
                return ResourceManager.GetString("btnRemoveArchivingTemplatesContainer", resourceCulture);
            }
        }
        
        internal static string btnRemoveAutoArchiveFolder {
            get {
                return ResourceManager.GetString("btnRemoveAutoArchiveFolder", resourceCulture);
            }
        }
        
        internal static string btnRemoveRule {
            get {
                return ResourceManager.GetString("btnRemoveRule", resourceCulture);
            }
        }
        
        internal static string btnReset {
            get {
                return ResourceManager.GetString("btnReset", resourceCulture);
            }
        }
        
        internal static string btnSearch {
            get {
                return ResourceManager.GetString("btnSearch", resourceCulture);
            }
        }
        
        internal static string btnStartInstallation {
            get {
                return ResourceManager.GetString("btnStartInstallation", resourceCulture);
            }
        }
        
        internal static string cbAddArchiveFolderLink {
            get {
                return ResourceManager.GetString("cbAddArchiveFolderLink", resourceCulture);
            }
        }
        
        internal static string cbAddArchivingFolder {
            get {
                return ResourceManager.GetString("cbAddArchivingFolder", resourceCulture);
            }
        }
        
        internal static string cbAddAttachments {
            get {
                return ResourceManager.GetString("cbAddAttachments", resourceCulture);
            }
        }
        
        internal static string cbAddBodyText {
            get {
                return ResourceManager.GetString("cbAddBodyText", resourceCulture);
            }
        }
        
        internal static string cbAddEmailAddress {
            get {
                return ResourceManager.GetString("cbAddEmailAddress", resourceCulture);
            }
        }
        
        internal static string cbAgree {
            get {
                return ResourceManager.GetString("cbAgree", resourceCulture);
            }
        }
        
        internal static string cbArchiveAttachment {
            get {
                return ResourceManager.GetString("cbArchiveAttachment", resourceCulture);
            }
        }
        
        internal static string cbArchiveEmail {
            get {
                return ResourceManager.GetString("cbArchiveEmail", resourceCulture);
            }
        }
        
        internal static string cbCheckIdentity {
            get {
                return ResourceManager.GetString("cbCheckIdentity", resourceCulture);
            }
        }
        
        internal static string cbCreateAttachmentLink {
            get {
                return ResourceManager.GetString("cbCreateAttachmentLink", resourceCulture);
            }
        }
        
        internal static string cbCreateJournal {
            get {
                return ResourceManager.GetString("cbCreateJournal", resourceCulture);
            }
        }
        
        internal static string cbCreateTask {
            get {
                return ResourceManager.GetString("cbCreateTask", resourceCulture);
            }
        }
        
        internal static string cbDeleteMessage {
            get {
                return ResourceManager.GetString("cbDeleteMessage", resourceCulture);
            }
        }
        
        internal static string cbFlagStatus {
            get {
                return ResourceManager.GetString("cbFlagStatus", resourceCulture);
            }
        }
        
        internal static string cbIncludeSubFolders {
            get {
                return ResourceManager.GetString("cbIncludeSubFolders", resourceCulture);
            }
        }
        
        internal static string cbIndex {
            get {
                return ResourceManager.GetString("cbIndex", resourceCulture);
            }
        }
        
        internal static string cbLog {
            get {
                return ResourceManager.GetString("cbLog", resourceCulture);
            }
        }
        
        internal static string cbLogBody {
            get {
                return ResourceManager.GetString("cbLogBody", resourceCulture);
            }
        }
        
        internal static string cbMailItem {
            get {
                return ResourceManager.GetString("cbMailItem", resourceCulture);
            }
        }
        
        internal static string cbMeetingItem {
            get {
                return ResourceManager.GetString("cbMeetingItem", resourceCulture);
            }
        }
        
        internal static string cbPostItem {
            get {
                return ResourceManager.GetString("cbPostItem", resourceCulture);
            }
        }
        
        internal static string cbRead {
            get {
                return ResourceManager.GetString("cbRead", resourceCulture);
            }
        }
        
        internal static string cbReportItem {
            get {
                return ResourceManager.GetString("cbReportItem", resourceCulture);
            }
        }
        
        internal static string cbSetEmailDate {
            get {
                return ResourceManager.GetString("cbSetEmailDate", resourceCulture);
            }
        }
        
        internal static string cbShowItem {
            get {
                return ResourceManager.GetString("cbShowItem", resourceCulture);
            }
        }
        
        internal static string cbStartProgram {
            get {
                return ResourceManager.GetString("cbStartProgram", resourceCulture);
            }
        }
        
        internal static string cbUnRead {
            get {
                return ResourceManager.GetString("cbUnRead", resourceCulture);
            }
        }
        
        internal static string cbUseAsDefault {
            get {
                return ResourceManager.GetString("cbUseAsDefault", resourceCulture);
            }
        }
        
        internal static string cbUseOutlookFolders {
            get {
                return ResourceManager.GetString("cbUseOutlookFolders", resourceCulture);
            }
        }
        
        internal static string chCustom1 {
            get {
                return ResourceManager.GetString("chCustom1", resourceCulture);
            }
        }
        
        internal static string chCustom2 {
            get {
                return ResourceManager.GetString("chCustom2", resourceCulture);
            }
        }
        
        internal static string connectingTo {
            get {
                return ResourceManager.GetString("connectingTo", resourceCulture);
            }
        }
        
        internal static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        internal static string CopyRightWarning {
            get {
                return ResourceManager.GetString("CopyRightWarning", resourceCulture);
            }
        }
        
        internal static string CopyRightYear {
            get {
                return ResourceManager.GetString("CopyRightYear", resourceCulture);
            }
        }
        
        internal static string dateFrom {
            get {
                return ResourceManager.GetString("dateFrom", resourceCulture);
            }
        }
        
        internal static string dateTo {
            get {
                return ResourceManager.GetString("dateTo", resourceCulture);
            }
        }
        
        internal static string dbItemsUpdated {
            get {
                return ResourceManager.GetString("dbItemsUpdated", resourceCulture);
            }
        }
        
        internal static string ddSearchCategory1 {
            get {
                return ResourceManager.GetString("ddSearchCategory1", resourceCulture);
            }
        }
        
        internal static string ddSearchCategory2 {
            get {
                return ResourceManager.GetString("ddSearchCategory2", resourceCulture);
            }
        }
        
        internal static string ddSearchCategory3 {
            get {
                return ResourceManager.GetString("ddSearchCategory3", resourceCulture);
            }
        }
        
        internal static string ddSearchCategory4 {
            get {
                return ResourceManager.GetString("ddSearchCategory4", resourceCulture);
            }
        }
        
        internal static string ddSearchCategory5 {
            get {
                return ResourceManager.GetString("ddSearchCategory5", resourceCulture);
            }
        }
        
        internal static string ddSearchCategory6 {
            get {
                return ResourceManager.GetString("ddSearchCategory6", resourceCulture);
            }
        }
        
        internal static string ddSearchCategory7 {
            get {
                return ResourceManager.GetString("ddSearchCategory7", resourceCulture);
            }
        }
        
        internal static string ddSearchIn1 {
            get {
                return ResourceManager.GetString("ddSearchIn1", resourceCulture);
            }
        }
        
        internal static string ddSearchIn10 {
            get {
                return ResourceManager.GetString("ddSearchIn10", resourceCulture);
            }
        }
        
        internal static string ddSearchIn11 {
            get {
                return ResourceManager.GetString("ddSearchIn11", resourceCulture);
            }
        }
        
        internal static string ddSearchIn2 {
            get {
                return ResourceManager.GetString("ddSearchIn2", resourceCulture);
            }
        }
        
        internal static string ddSearchIn3 {
            get {
                return ResourceManager.GetString("ddSearchIn3", resourceCulture);
            }
        }
        
        internal static string ddSearchIn4 {
            get {
                return ResourceManager.GetString("ddSearchIn4", resourceCulture);
            }
        }
        
        internal static string ddSearchIn5 {
            get {
                return ResourceManager.GetString("ddSearchIn5", resourceCulture);
            }
        }
        
        internal static string ddSearchIn6 {
            get {
                return ResourceManager.GetString("ddSearchIn6", resourceCulture);
            }
        }
        
        internal static string ddSearchIn7 {
            get {
                return ResourceManager.GetString("ddSearchIn7", resourceCulture);
            }
        }
        
        internal static string ddSearchIn8 {
            get {
                return ResourceManager.GetString("ddSearchIn8", resourceCulture);
            }
        }
        
        internal static string ddSearchIn9 {
            get {
                return ResourceManager.GetString("ddSearchIn9", resourceCulture);
            }
        }
        
        internal static string defaultLogFileFilter {
            get {
                return ResourceManager.GetString("defaultLogFileFilter", resourceCulture);
            }
        }
        
        internal static string defaultOptionsFileFilter {
            get {
                return ResourceManager.GetString("defaultOptionsFileFilter", resourceCulture);
            }
        }
        
        internal static string defaultOptionsFileName {
            get {
                return ResourceManager.GetString("defaultOptionsFileName", resourceCulture);
            }
        }
        
        internal static string defaultTemplateContainerFileName {
            get {
                return ResourceManager.GetString("defaultTemplateContainerFileName", resourceCulture);
            }
        }
        
        internal static string defaultTemplateFileFilter {
            get {
                return ResourceManager.GetString("defaultTemplateFileFilter", resourceCulture);
            }
        }
        
        internal static string downloadInfo1 {
            get {
                return ResourceManager.GetString("downloadInfo1", resourceCulture);
            }
        }
        
        internal static string downloadInfo2 {
            get {
                return ResourceManager.GetString("downloadInfo2", resourceCulture);
            }
        }
        
        internal static string downloadInfo3 {
            get {
                return ResourceManager.GetString("downloadInfo3", resourceCulture);
            }
        }
        
        internal static string errArchiveMail1 {
            get {
                return ResourceManager.GetString("errArchiveMail1", resourceCulture);
            }
        }
        
        internal static string errArchiveMail2 {
            get {
                return ResourceManager.GetString("errArchiveMail2", resourceCulture);
            }
        }
        
        internal static string errCategoryNotSelected {
            get {
                return ResourceManager.GetString("errCategoryNotSelected", resourceCulture);
            }
        }
        
        internal static string errCreateFolder1 {
            get {
                return ResourceManager.GetString("errCreateFolder1", resourceCulture);
            }
        }
        
        internal static string errCreateFolder2 {
            get {
                return ResourceManager.GetString("errCreateFolder2", resourceCulture);
            }
        }
        
        internal static string errDeleteMail1 {
            get {
                return ResourceManager.GetString("errDeleteMail1", resourceCulture);
            }
        }
        
        internal static string errDeleteMail2 {
            get {
                return ResourceManager.GetString("errDeleteMail2", resourceCulture);
            }
        }
        
        internal static string errEmailObject {
            get {
                return ResourceManager.GetString("errEmailObject", resourceCulture);
            }
        }
        
        internal static string errEmptyCategoryWarning {
            get {
                return ResourceManager.GetString("errEmptyCategoryWarning", resourceCulture);
            }
        }
        
        internal static string errEmptyRuleWarning {
            get {
                return ResourceManager.GetString("errEmptyRuleWarning", resourceCulture);
            }
        }
        
        internal static string errEmptyVariableWarning {
            get {
                return ResourceManager.GetString("errEmptyVariableWarning", resourceCulture);
            }
        }
        
        internal static string errMailFoldersNotSelected {
            get {
                return ResourceManager.GetString("errMailFoldersNotSelected", resourceCulture);
            }
        }
        
        internal static string errMissingPath {
            get {
                return ResourceManager.GetString("errMissingPath", resourceCulture);
            }
        }
        
        internal static string errMissingVariable {
            get {
                return ResourceManager.GetString("errMissingVariable", resourceCulture);
            }
        }
        
        internal static string errNoArchivingFunctionSelected {
            get {
                return ResourceManager.GetString("errNoArchivingFunctionSelected", resourceCulture);
            }
        }
        
        internal static string errNoMailsSelected {
            get {
                return ResourceManager.GetString("errNoMailsSelected", resourceCulture);
            }
        }
        
        internal static string errNotValidAttachmentpath {
            get {
                return ResourceManager.GetString("errNotValidAttachmentpath", resourceCulture);
            }
        }
        
        internal static string errNotValidEmailpath {
            get {
                return ResourceManager.GetString("errNotValidEmailpath", resourceCulture);
            }
        }
        
        internal static string error {
            get {
                return ResourceManager.GetString("error", resourceCulture);
            }
        }
        
        internal static string errors {
            get {
                return ResourceManager.GetString("errors", resourceCulture);
            }
        }
        
        internal static string errProductKey {
            get {
                return ResourceManager.GetString("errProductKey", resourceCulture);
            }
        }
        
        internal static string errRulesNotSelected {
            get {
                return ResourceManager.GetString("errRulesNotSelected", resourceCulture);
            }
        }
        
        internal static string errSelectAutoArchivFolderWarning {
            get {
                return ResourceManager.GetString("errSelectAutoArchivFolderWarning", resourceCulture);
            }
        }
        
        internal static string errSelectCategoryWarning {
            get {
                return ResourceManager.GetString("errSelectCategoryWarning", resourceCulture);
            }
        }
        
        internal static string errSelectRuleWarning {
            get {
                return ResourceManager.GetString("errSelectRuleWarning", resourceCulture);
            }
        }
        
        internal static string errSetArchivingFunctionWarning {
            get {
                return ResourceManager.GetString("errSetArchivingFunctionWarning", resourceCulture);
            }
        }
        
        internal static string errUnknown {
            get {
                return ResourceManager.GetString("errUnknown", resourceCulture);
            }
        }
        
        internal static string errWebException {
            get {
                return ResourceManager.GetString("errWebException", resourceCulture);
            }
        }
        
        internal static string Everyday {
            get {
                return ResourceManager.GetString("Everyday", resourceCulture);
            }
        }
        
        internal static string fileFilterExe {
            get {
                return ResourceManager.GetString("fileFilterExe", resourceCulture);
            }
        }
        
        internal static string FileNotFound1 {
            get {
                return ResourceManager.GetString("FileNotFound1", resourceCulture);
            }
        }
        
        internal static string FileNotFound2 {
            get {
                return ResourceManager.GetString("FileNotFound2", resourceCulture);
            }
        }
        
        internal static string FiletypeAllFiles {
            get {
                return ResourceManager.GetString("FiletypeAllFiles", resourceCulture);
            }
        }
        
        internal static string FiletypeCSV {
            get {
                return ResourceManager.GetString("FiletypeCSV", resourceCulture);
            }
        }
        
        internal static string FiletypeDOC {
            get {
                return ResourceManager.GetString("FiletypeDOC", resourceCulture);
            }
        }
        
        internal static string FiletypeHTML {
            get {
                return ResourceManager.GetString("FiletypeHTML", resourceCulture);
            }
        }
        
        internal static string FiletypeMSG {
            get {
                return ResourceManager.GetString("FiletypeMSG", resourceCulture);
            }
        }
        
        internal static string FiletypePDF {
            get {
                return ResourceManager.GetString("FiletypePDF", resourceCulture);
            }
        }
        
        internal static string FiletypeRTF {
            get {
                return ResourceManager.GetString("FiletypeRTF", resourceCulture);
            }
        }
        
        internal static string FiletypeTXT {
            get {
                return ResourceManager.GetString("FiletypeTXT", resourceCulture);
            }
        }
        
        internal static string FiletypeXML {
            get {
                return ResourceManager.GetString("FiletypeXML", resourceCulture);
            }
        }
        
        internal static string FiletypeXML2 {
            get {
                return ResourceManager.GetString("FiletypeXML2", resourceCulture);
            }
        }
        
        internal static string flagRequest {
            get {
                return ResourceManager.GetString("flagRequest", resourceCulture);
            }
        }
        
        internal static string FolderNotFound1 {
            get {
                return ResourceManager.GetString("FolderNotFound1", resourceCulture);
            }
        }
        
        internal static string FolderNotFound2 {
            get {
                return ResourceManager.GetString("FolderNotFound2", resourceCulture);
            }
        }
        
        internal static string Friday {
            get {
                return ResourceManager.GetString("Friday", resourceCulture);
            }
        }
        
        internal static string frmAppointmentOptions {
            get {
                return ResourceManager.GetString("frmAppointmentOptions", resourceCulture);
            }
        }
        
        internal static string frmAutoArchivFolderOptions {
            get {
                return ResourceManager.GetString("frmAutoArchivFolderOptions", resourceCulture);
            }
        }
        
        internal static string frmBulkSelect {
            get {
                return ResourceManager.GetString("frmBulkSelect", resourceCulture);
            }
        }
        
        internal static string frmCategoryOptions {
            get {
                return ResourceManager.GetString("frmCategoryOptions", resourceCulture);
            }
        }
        
        internal static string frmContactOptions {
            get {
                return ResourceManager.GetString("frmContactOptions", resourceCulture);
            }
        }
        
        internal static string frmInfo {
            get {
                return ResourceManager.GetString("frmInfo", resourceCulture);
            }
        }
        
        internal static string frmJournalOptions {
            get {
                return ResourceManager.GetString("frmJournalOptions", resourceCulture);
            }
        }
        
        internal static string frmMain {
            get {
                return ResourceManager.GetString("frmMain", resourceCulture);
            }
        }
        
        internal static string frmOptions {
            get {
                return ResourceManager.GetString("frmOptions", resourceCulture);
            }
        }
        
        internal static string frmProgress {
            get {
                return ResourceManager.GetString("frmProgress", resourceCulture);
            }
        }
        
        internal static string frmRegistration {
            get {
                return ResourceManager.GetString("frmRegistration", resourceCulture);
            }
        }
        
        internal static string frmRuleOptions {
            get {
                return ResourceManager.GetString("frmRuleOptions", resourceCulture);
            }
        }
        
        internal static string frmTaskOptions {
            get {
                return ResourceManager.GetString("frmTaskOptions", resourceCulture);
            }
        }
        
        internal static string gbArchivingTrigger {
            get {
                return ResourceManager.GetString("gbArchivingTrigger", resourceCulture);
            }
        }
        
        internal static string gbArchivingType {
            get {
                return ResourceManager.GetString("gbArchivingType", resourceCulture);
            }
        }
        
        internal static string gbBody {
            get {
                return ResourceManager.GetString("gbBody", resourceCulture);
            }
        }
        
        internal static string gbEmailFolder {
            get {
                return ResourceManager.GetString("gbEmailFolder", resourceCulture);
            }
        }
        
        internal static string gbExport {
            get {
                return ResourceManager.GetString("gbExport", resourceCulture);
            }
        }
        
        internal static string gbFileName {
            get {
                return ResourceManager.GetString("gbFileName", resourceCulture);
            }
        }
        
        internal static string gbFilePath {
            get {
                return ResourceManager.GetString("gbFilePath", resourceCulture);
            }
        }
        
        internal static string gbFolderNotExisting {
            get {
                return ResourceManager.GetString("gbFolderNotExisting", resourceCulture);
            }
        }
        
        internal static string gbImport {
            get {
                return ResourceManager.GetString("gbImport", resourceCulture);
            }
        }
        
        internal static string gbItemType {
            get {
                return ResourceManager.GetString("gbItemType", resourceCulture);
            }
        }
        
        internal static string gbKeywords {
            get {
                return ResourceManager.GetString("gbKeywords", resourceCulture);
            }
        }
        
        internal static string gbReadState {
            get {
                return ResourceManager.GetString("gbReadState", resourceCulture);
            }
        }
        
        internal static string gbRules {
            get {
                return ResourceManager.GetString("gbRules", resourceCulture);
            }
        }
        
        internal static string gbSubject {
            get {
                return ResourceManager.GetString("gbSubject", resourceCulture);
            }
        }
        
        internal static string helpFileName {
            get {
                return ResourceManager.GetString("helpFileName", resourceCulture);
            }
        }
        
        internal static string hideDetails {
            get {
                return ResourceManager.GetString("hideDetails", resourceCulture);
            }
        }
        
        internal static string itemsFound {
            get {
                return ResourceManager.GetString("itemsFound", resourceCulture);
            }
        }
        
        internal static string lblActionsDefaultSource {
            get {
                return ResourceManager.GetString("lblActionsDefaultSource", resourceCulture);
            }
        }
        
        internal static string lblAddress {
            get {
                return ResourceManager.GetString("lblAddress", resourceCulture);
            }
        }
        
        internal static string lblAppointmentOptions {
            get {
                return ResourceManager.GetString("lblAppointmentOptions", resourceCulture);
            }
        }
        
        internal static string lblArchivedAttachments {
            get {
                return ResourceManager.GetString("lblArchivedAttachments", resourceCulture);
            }
        }
        
        internal static string lblArchivingTemplate {
            get {
                return ResourceManager.GetString("lblArchivingTemplate", resourceCulture);
            }
        }
        
        internal static string lblArchivingTemplates {
            get {
                return ResourceManager.GetString("lblArchivingTemplates", resourceCulture);
            }
        }
        
        internal static string lblArchivingTemplatesContainers {
            get {
                return ResourceManager.GetString("lblArchivingTemplatesContainers", resourceCulture);
            }
        }
        
        internal static string lblArchivPath {
            get {
                return ResourceManager.GetString("lblArchivPath", resourceCulture);
            }
        }
        
        internal static string lblAttachmentPattern {
            get {
                return ResourceManager.GetString("lblAttachmentPattern", resourceCulture);
            }
        }
        
        internal static string lblAutoArchiveFolders {
            get {
                return ResourceManager.GetString("lblAutoArchiveFolders", resourceCulture);
            }
        }
        
        internal static string lblBodyPattern {
            get {
                return ResourceManager.GetString("lblBodyPattern", resourceCulture);
            }
        }
        
        internal static string lblCity {
            get {
                return ResourceManager.GetString("lblCity", resourceCulture);
            }
        }
        
        internal static string lblCompany {
            get {
                return ResourceManager.GetString("lblCompany", resourceCulture);
            }
        }
        
        internal static string lblContactOptions {
            get {
                return ResourceManager.GetString("lblContactOptions", resourceCulture);
            }
        }
        
        internal static string lblDefaultArchivingTemplate {
            get {
                return ResourceManager.GetString("lblDefaultArchivingTemplate", resourceCulture);
            }
        }
        
        internal static string lblElapsed {
            get {
                return ResourceManager.GetString("lblElapsed", resourceCulture);
            }
        }
        
        internal static string lblEmail {
            get {
                return ResourceManager.GetString("lblEmail", resourceCulture);
            }
        }
        
        internal static string lblEstimated {
            get {
                return ResourceManager.GetString("lblEstimated", resourceCulture);
            }
        }
        
        internal static string lblEvaluationPeriod1 {
            get {
                return ResourceManager.GetString("lblEvaluationPeriod1", resourceCulture);
            }
        }
        
        internal static string lblEvaluationPeriod2 {
            get {
                return ResourceManager.GetString("lblEvaluationPeriod2", resourceCulture);
            }
        }
        
        internal static string lblFax {
            get {
                return ResourceManager.GetString("lblFax", resourceCulture);
            }
        }
        
        internal static string lblFileType {
            get {
                return ResourceManager.GetString("lblFileType", resourceCulture);
            }
        }
        
        internal static string lblFirstName {
            get {
                return ResourceManager.GetString("lblFirstName", resourceCulture);
            }
        }
        
        internal static string lblIndexFileType {
            get {
                return ResourceManager.GetString("lblIndexFileType", resourceCulture);
            }
        }
        
        internal static string lblJournalOptions {
            get {
                return ResourceManager.GetString("lblJournalOptions", resourceCulture);
            }
        }
        
        internal static string lblLanguage {
            get {
                return ResourceManager.GetString("lblLanguage", resourceCulture);
            }
        }
        
        internal static string lblLastName {
            get {
                return ResourceManager.GetString("lblLastName", resourceCulture);
            }
        }
        
        internal static string lblLicence {
            get {
                return ResourceManager.GetString("lblLicence", resourceCulture);
            }
        }
        
        internal static string lblLicenceOwner {
            get {
                return ResourceManager.GetString("lblLicenceOwner", resourceCulture);
            }
        }
        
        internal static string lblLogFileName {
            get {
                return ResourceManager.GetString("lblLogFileName", resourceCulture);
            }
        }
        
        internal static string lblMobile {
            get {
                return ResourceManager.GetString("lblMobile", resourceCulture);
            }
        }
        
        internal static string lblOutstanding {
            get {
                return ResourceManager.GetString("lblOutstanding", resourceCulture);
            }
        }
        
        internal static string lblPhone {
            get {
                return ResourceManager.GetString("lblPhone", resourceCulture);
            }
        }
        
        internal static string lblProcessed {
            get {
                return ResourceManager.GetString("lblProcessed", resourceCulture);
            }
        }
        
        internal static string lblProcessing {
            get {
                return ResourceManager.GetString("lblProcessing", resourceCulture);
            }
        }
        
        internal static string lblProductID {
            get {
                return ResourceManager.GetString("lblProductID", resourceCulture);
            }
        }
        
        internal static string lblProductKey {
            get {
                return ResourceManager.GetString("lblProductKey", resourceCulture);
            }
        }
        
        internal static string lblProgramParams {
            get {
                return ResourceManager.GetString("lblProgramParams", resourceCulture);
            }
        }
        
        internal static string lblProgramPath {
            get {
                return ResourceManager.GetString("lblProgramPath", resourceCulture);
            }
        }
        
        internal static string lblRecipientPattern {
            get {
                return ResourceManager.GetString("lblRecipientPattern", resourceCulture);
            }
        }
        
        internal static string lblRegistrationInformation1 {
            get {
                return ResourceManager.GetString("lblRegistrationInformation1", resourceCulture);
            }
        }
        
        internal static string lblRegistrationInformation2 {
            get {
                return ResourceManager.GetString("lblRegistrationInformation2", resourceCulture);
            }
        }
        
        internal static string lblRuleName {
            get {
                return ResourceManager.GetString("lblRuleName", resourceCulture);
            }
        }
        
        internal static string lblRules {
            get {
                return ResourceManager.GetString("lblRules", resourceCulture);
            }
        }
        
        internal static string lblSearchIn {
            get {
                return ResourceManager.GetString("lblSearchIn", resourceCulture);
            }
        }
        
        internal static string lblSelectetElementsInfo {
            get {
                return ResourceManager.GetString("lblSelectetElementsInfo", resourceCulture);
            }
        }
        
        internal static string lblSenderPattern {
            get {
                return ResourceManager.GetString("lblSenderPattern", resourceCulture);
            }
        }
        
        internal static string lblStartProgram {
            get {
                return ResourceManager.GetString("lblStartProgram", resourceCulture);
            }
        }
        
        internal static string lblStatus {
            get {
                return ResourceManager.GetString("lblStatus", resourceCulture);
            }
        }
        
        internal static string lblSubjectPattern {
            get {
                return ResourceManager.GetString("lblSubjectPattern", resourceCulture);
            }
        }
        
        internal static string lblTaskOptions {
            get {
                return ResourceManager.GetString("lblTaskOptions", resourceCulture);
            }
        }
        
        internal static string lblVariableCaption {
            get {
                return ResourceManager.GetString("lblVariableCaption", resourceCulture);
            }
        }
        
        internal static string lblVariableDescription {
            get {
                return ResourceManager.GetString("lblVariableDescription", resourceCulture);
            }
        }
        
        internal static string lblVariableProposedValues {
            get {
                return ResourceManager.GetString("lblVariableProposedValues", resourceCulture);
            }
        }
        
        internal static string lblWeb {
            get {
                return ResourceManager.GetString("lblWeb", resourceCulture);
            }
        }
        
        internal static string linkOrder {
            get {
                return ResourceManager.GetString("linkOrder", resourceCulture);
            }
        }
        
        internal static string llCreateLogFile {
            get {
                return ResourceManager.GetString("llCreateLogFile", resourceCulture);
            }
        }
        
        internal static string llEditRule {
            get {
                return ResourceManager.GetString("llEditRule", resourceCulture);
            }
        }
        
        internal static string llExportAllArchivingTemplates {
            get {
                return ResourceManager.GetString("llExportAllArchivingTemplates", resourceCulture);
            }
        }
        
        internal static string llExportOptions {
            get {
                return ResourceManager.GetString("llExportOptions", resourceCulture);
            }
        }
        
        internal static string llExportSelectedArchivingTemplates {
            get {
                return ResourceManager.GetString("llExportSelectedArchivingTemplates", resourceCulture);
            }
        }
        
        internal static string llImportOptions {
            get {
                return ResourceManager.GetString("llImportOptions", resourceCulture);
            }
        }
        
        internal static string llNewRule {
            get {
                return ResourceManager.GetString("llNewRule", resourceCulture);
            }
        }
        
        internal static string llRemoveRule {
            get {
                return ResourceManager.GetString("llRemoveRule", resourceCulture);
            }
        }
        
        internal static string mailArchived {
            get {
                return ResourceManager.GetString("mailArchived", resourceCulture);
            }
        }
        
        internal static string mailArchivFileName {
            get {
                return ResourceManager.GetString("mailArchivFileName", resourceCulture);
            }
        }
        
        internal static string mailArchivPath {
            get {
                return ResourceManager.GetString("mailArchivPath", resourceCulture);
            }
        }
        
        internal static string mailAttachments {
            get {
                return ResourceManager.GetString("mailAttachments", resourceCulture);
            }
        }
        
        internal static string mailBcc {
            get {
                return ResourceManager.GetString("mailBcc", resourceCulture);
            }
        }
        
        internal static string mailBody {
            get {
                return ResourceManager.GetString("mailBody", resourceCulture);
            }
        }
        
        internal static string mailCc {
            get {
                return ResourceManager.GetString("mailCc", resourceCulture);
            }
        }
        
        internal static string mailDate {
            get {
                return ResourceManager.GetString("mailDate", resourceCulture);
            }
        }
        
        internal static string mailFrom {
            get {
                return ResourceManager.GetString("mailFrom", resourceCulture);
            }
        }
        
        internal static string mailSent {
            get {
                return ResourceManager.GetString("mailSent", resourceCulture);
            }
        }
        
        internal static string mailSize {
            get {
                return ResourceManager.GetString("mailSize", resourceCulture);
            }
        }
        
        internal static string mailSubject {
            get {
                return ResourceManager.GetString("mailSubject", resourceCulture);
            }
        }
        
        internal static string mailTo {
            get {
                return ResourceManager.GetString("mailTo", resourceCulture);
            }
        }
        
        internal static string messageContactCreated {
            get {
                return ResourceManager.GetString("messageContactCreated", resourceCulture);
            }
        }
        
        internal static string messageJournalCreated {
            get {
                return ResourceManager.GetString("messageJournalCreated", resourceCulture);
            }
        }
        
        internal static string messageTaskCreated {
            get {
                return ResourceManager.GetString("messageTaskCreated", resourceCulture);
            }
        }
        
        internal static string miExit {
            get {
                return ResourceManager.GetString("miExit", resourceCulture);
            }
        }
        
        internal static string miExport {
            get {
                return ResourceManager.GetString("miExport", resourceCulture);
            }
        }
        
        internal static string miExportOptions {
            get {
                return ResourceManager.GetString("miExportOptions", resourceCulture);
            }
        }
        
        internal static string miFile {
            get {
                return ResourceManager.GetString("miFile", resourceCulture);
            }
        }
        
        internal static string miHelp {
            get {
                return ResourceManager.GetString("miHelp", resourceCulture);
            }
        }
        
        internal static string miHomepage {
            get {
                return ResourceManager.GetString("miHomepage", resourceCulture);
            }
        }
        
        internal static string miImport {
            get {
                return ResourceManager.GetString("miImport", resourceCulture);
            }
        }
        
        internal static string miInfo {
            get {
                return ResourceManager.GetString("miInfo", resourceCulture);
            }
        }
        
        internal static string miInformation {
            get {
                return ResourceManager.GetString("miInformation", resourceCulture);
            }
        }
        
        internal static string miLogFile {
            get {
                return ResourceManager.GetString("miLogFile", resourceCulture);
            }
        }
        
        internal static string miOpenFile {
            get {
                return ResourceManager.GetString("miOpenFile", resourceCulture);
            }
        }
        
        internal static string miOptions {
            get {
                return ResourceManager.GetString("miOptions", resourceCulture);
            }
        }
        
        internal static string miRegistration {
            get {
                return ResourceManager.GetString("miRegistration", resourceCulture);
            }
        }
        
        internal static string miSpecial {
            get {
                return ResourceManager.GetString("miSpecial", resourceCulture);
            }
        }
        
        internal static string miSupportMessage {
            get {
                return ResourceManager.GetString("miSupportMessage", resourceCulture);
            }
        }
        
        internal static string miUpdate {
            get {
                return ResourceManager.GetString("miUpdate", resourceCulture);
            }
        }
        
        internal static string Monday {
            get {
                return ResourceManager.GetString("Monday", resourceCulture);
            }
        }
        
        internal static string month1 {
            get {
                return ResourceManager.GetString("month1", resourceCulture);
            }
        }
        
        internal static string month10 {
            get {
                return ResourceManager.GetString("month10", resourceCulture);
            }
        }
        
        internal static string month11 {
            get {
                return ResourceManager.GetString("month11", resourceCulture);
            }
        }
        
        internal static string month12 {
            get {
                return ResourceManager.GetString("month12", resourceCulture);
            }
        }
        
        internal static string month2 {
            get {
                return ResourceManager.GetString("month2", resourceCulture);
            }
        }
        
        internal static string month3 {
            get {
                return ResourceManager.GetString("month3", resourceCulture);
            }
        }
        
        internal static string month4 {
            get {
                return ResourceManager.GetString("month4", resourceCulture);
            }
        }
        
        internal static string month5 {
            get {
                return ResourceManager.GetString("month5", resourceCulture);
            }
        }
        
        internal static string month6 {
            get {
                return ResourceManager.GetString("month6", resourceCulture);
            }
        }
        
        internal static string month7 {
            get {
                return ResourceManager.GetString("month7", resourceCulture);
            }
        }
        
        internal static string month8 {
            get {
                return ResourceManager.GetString("month8", resourceCulture);
            }
        }
        
        internal static string month9 {
            get {
                return ResourceManager.GetString("month9", resourceCulture);
            }
        }
        
        internal static string msgEvaluation1 {
            get {
                return ResourceManager.GetString("msgEvaluation1", resourceCulture);
            }
        }
        
        internal static string msgNewVersionAvailable {
            get {
                return ResourceManager.GetString("msgNewVersionAvailable", resourceCulture);
            }
        }
        
        internal static string msgWarning {
            get {
                return ResourceManager.GetString("msgWarning", resourceCulture);
            }
        }
        
        internal static string noSubject {
            get {
                return ResourceManager.GetString("noSubject", resourceCulture);
            }
        }
        
        internal static string orderURL {
            get {
                return ResourceManager.GetString("orderURL", resourceCulture);
            }
        }
        
        internal static string OutlookButtonCaption {
            get {
                return ResourceManager.GetString("OutlookButtonCaption", resourceCulture);
            }
        }
        
        internal static string programStartTypeAll {
            get {
                return ResourceManager.GetString("programStartTypeAll", resourceCulture);
            }
        }
        
        internal static string programStartTypeAttachment {
            get {
                return ResourceManager.GetString("programStartTypeAttachment", resourceCulture);
            }
        }
        
        internal static string programStartTypeEmail {
            get {
                return ResourceManager.GetString("programStartTypeEmail", resourceCulture);
            }
        }
        
        internal static string programStartTypeOnce {
            get {
                return ResourceManager.GetString("programStartTypeOnce", resourceCulture);
            }
        }
        
        internal static string progressArchiving {
            get {
                return ResourceManager.GetString("progressArchiving", resourceCulture);
            }
        }
        
        internal static string progressArchivingSuccessfully {
            get {
                return ResourceManager.GetString("progressArchivingSuccessfully", resourceCulture);
            }
        }
        
        internal static string progressFrom {
            get {
                return ResourceManager.GetString("progressFrom", resourceCulture);
            }
        }
        
        internal static string rbArchiveAll {
            get {
                return ResourceManager.GetString("rbArchiveAll", resourceCulture);
            }
        }
        
        internal static string rbArchiveFiltered {
            get {
                return ResourceManager.GetString("rbArchiveFiltered", resourceCulture);
            }
        }
        
        internal static string rbArchivingTrigger_ItemAdd {
            get {
                return ResourceManager.GetString("rbArchivingTrigger_ItemAdd", resourceCulture);
            }
        }
        
        internal static string rbArchivingTrigger_OutlookEnd {
            get {
                return ResourceManager.GetString("rbArchivingTrigger_OutlookEnd", resourceCulture);
            }
        }
        
        internal static string rbArchivingTrigger_Schedule {
            get {
                return ResourceManager.GetString("rbArchivingTrigger_Schedule", resourceCulture);
            }
        }
        
        internal static string rbAttachmentFolderEmailFilename {
            get {
                return ResourceManager.GetString("rbAttachmentFolderEmailFilename", resourceCulture);
            }
        }
        
        internal static string rbAttachmentFolderLikeEmail {
            get {
                return ResourceManager.GetString("rbAttachmentFolderLikeEmail", resourceCulture);
            }
        }
        
        internal static string rbCategory {
            get {
                return ResourceManager.GetString("rbCategory", resourceCulture);
            }
        }
        
        internal static string rbCDBurning {
            get {
                return ResourceManager.GetString("rbCDBurning", resourceCulture);
            }
        }
        
        internal static string rbCreateFolder {
            get {
                return ResourceManager.GetString("rbCreateFolder", resourceCulture);
            }
        }
        
        internal static string rbFilenameBrowse {
            get {
                return ResourceManager.GetString("rbFilenameBrowse", resourceCulture);
            }
        }
        
        internal static string rbFilenameSpecial {
            get {
                return ResourceManager.GetString("rbFilenameSpecial", resourceCulture);
            }
        }
        
        internal static string rbFilenameStandard {
            get {
                return ResourceManager.GetString("rbFilenameStandard", resourceCulture);
            }
        }
        
        internal static string rbFolderBrowse {
            get {
                return ResourceManager.GetString("rbFolderBrowse", resourceCulture);
            }
        }
        
        internal static string rbFolderPredefined {
            get {
                return ResourceManager.GetString("rbFolderPredefined", resourceCulture);
            }
        }
        
        internal static string rbFolderWarning {
            get {
                return ResourceManager.GetString("rbFolderWarning", resourceCulture);
            }
        }
        
        internal static string rbSelectFolder {
            get {
                return ResourceManager.GetString("rbSelectFolder", resourceCulture);
            }
        }
        
        internal static string rbUseEmailSender {
            get {
                return ResourceManager.GetString("rbUseEmailSender", resourceCulture);
            }
        }
        
        internal static string rbUseEmailSubject {
            get {
                return ResourceManager.GetString("rbUseEmailSubject", resourceCulture);
            }
        }
        
        internal static string Saturday {
            get {
                return ResourceManager.GetString("Saturday", resourceCulture);
            }
        }
        
        internal static string selectFileDescription {
            get {
                return ResourceManager.GetString("selectFileDescription", resourceCulture);
            }
        }
        
        internal static string selectFolderAttachmentDescription {
            get {
                return ResourceManager.GetString("selectFolderAttachmentDescription", resourceCulture);
            }
        }
        
        internal static string selectFolderEmailDescription {
            get {
                return ResourceManager.GetString("selectFolderEmailDescription", resourceCulture);
            }
        }
        
        internal static string shortDateFormat {
            get {
                return ResourceManager.GetString("shortDateFormat", resourceCulture);
            }
        }
        
        internal static string showDetails {
            get {
                return ResourceManager.GetString("showDetails", resourceCulture);
            }
        }
        
        internal static string statusCanceled {
            get {
                return ResourceManager.GetString("statusCanceled", resourceCulture);
            }
        }
        
        internal static string statusFinished {
            get {
                return ResourceManager.GetString("statusFinished", resourceCulture);
            }
        }
        
        internal static string Sunday {
            get {
                return ResourceManager.GetString("Sunday", resourceCulture);
            }
        }
        
        internal static string SupportMessageBody {
            get {
                return ResourceManager.GetString("SupportMessageBody", resourceCulture);
            }
        }
        
        internal static string tabAction {
            get {
                return ResourceManager.GetString("tabAction", resourceCulture);
            }
        }
        
        internal static string tabAfterArchiving {
            get {
                return ResourceManager.GetString("tabAfterArchiving", resourceCulture);
            }
        }
        
        internal static string tabAttachment {
            get {
                return ResourceManager.GetString("tabAttachment", resourceCulture);
            }
        }
        
        internal static string tabEmail {
            get {
                return ResourceManager.GetString("tabEmail", resourceCulture);
            }
        }
        
        internal static string tabError {
            get {
                return ResourceManager.GetString("tabError", resourceCulture);
            }
        }
        
        internal static string tabGeneral {
            get {
                return ResourceManager.GetString("tabGeneral", resourceCulture);
            }
        }
        
        internal static string tabInfo {
            get {
                return ResourceManager.GetString("tabInfo", resourceCulture);
            }
        }
        
        internal static string tabMessageProperties {
            get {
                return ResourceManager.GetString("tabMessageProperties", resourceCulture);
            }
        }
        
        internal static string tabOptionsActions {
            get {
                return ResourceManager.GetString("tabOptionsActions", resourceCulture);
            }
        }
        
        internal static string tabOptionsArchiving {
            get {
                return ResourceManager.GetString("tabOptionsArchiving", resourceCulture);
            }
        }
        
        internal static string tabOptionsArchivingTemplates {
            get {
                return ResourceManager.GetString("tabOptionsArchivingTemplates", resourceCulture);
            }
        }
        
        internal static string tabOptionsAutoArchiving {
            get {
                return ResourceManager.GetString("tabOptionsAutoArchiving", resourceCulture);
            }
        }
        
        internal static string tabOptionsBackUp {
            get {
                return ResourceManager.GetString("tabOptionsBackUp", resourceCulture);
            }
        }
        
        internal static string tabOptionsCommon {
            get {
                return ResourceManager.GetString("tabOptionsCommon", resourceCulture);
            }
        }
        
        internal static string tabOptionsRules {
            get {
                return ResourceManager.GetString("tabOptionsRules", resourceCulture);
            }
        }
        
        internal static string tabStringPattern {
            get {
                return ResourceManager.GetString("tabStringPattern", resourceCulture);
            }
        }
        
        internal static string tabVariable {
            get {
                return ResourceManager.GetString("tabVariable", resourceCulture);
            }
        }
        
        internal static string taskArchivingDestination {
            get {
                return ResourceManager.GetString("taskArchivingDestination", resourceCulture);
            }
        }
        
        internal static string taskCreatedFromEmail {
            get {
                return ResourceManager.GetString("taskCreatedFromEmail", resourceCulture);
            }
        }
        
        internal static string tbbFilename {
            get {
                return ResourceManager.GetString("tbbFilename", resourceCulture);
            }
        }
        
        internal static string Thursday {
            get {
                return ResourceManager.GetString("Thursday", resourceCulture);
            }
        }
        
        internal static string timeHr {
            get {
                return ResourceManager.GetString("timeHr", resourceCulture);
            }
        }
        
        internal static string timeMin {
            get {
                return ResourceManager.GetString("timeMin", resourceCulture);
            }
        }
        
        internal static string timeSec {
            get {
                return ResourceManager.GetString("timeSec", resourceCulture);
            }
        }
        
        internal static string ttArchiveFolder {
            get {
                return ResourceManager.GetString("ttArchiveFolder", resourceCulture);
            }
        }
        
        internal static string ttCdBurning {
            get {
                return ResourceManager.GetString("ttCdBurning", resourceCulture);
            }
        }
        
        internal static string ttCreateAppointment {
            get {
                return ResourceManager.GetString("ttCreateAppointment", resourceCulture);
            }
        }
        
        internal static string ttCreateContact {
            get {
                return ResourceManager.GetString("ttCreateContact", resourceCulture);
            }
        }
        
        internal static string ttCreateJournal {
            get {
                return ResourceManager.GetString("ttCreateJournal", resourceCulture);
            }
        }
        
        internal static string ttCreateTask {
            get {
                return ResourceManager.GetString("ttCreateTask", resourceCulture);
            }
        }
        
        internal static string ttDate {
            get {
                return ResourceManager.GetString("ttDate", resourceCulture);
            }
        }
        
        internal static string ttFrom {
            get {
                return ResourceManager.GetString("ttFrom", resourceCulture);
            }
        }
        
        internal static string ttTalveRenMenu {
            get {
                return ResourceManager.GetString("ttTalveRenMenu", resourceCulture);
            }
        }
        
        internal static string ttOpenHelp {
            get {
                return ResourceManager.GetString("ttOpenHelp", resourceCulture);
            }
        }
        
        internal static string ttOpenOptions {
            get {
                return ResourceManager.GetString("ttOpenOptions", resourceCulture);
            }
        }
        
        internal static string ttSelectArchivingTemplate {
            get {
                return ResourceManager.GetString("ttSelectArchivingTemplate", resourceCulture);
            }
        }
        
        internal static string ttSelectFolder {
            get {
                return ResourceManager.GetString("ttSelectFolder", resourceCulture);
            }
        }
        
        internal static string ttSelectSource {
            get {
                return ResourceManager.GetString("ttSelectSource", resourceCulture);
            }
        }
        
        internal static string ttSender {
            get {
                return ResourceManager.GetString("ttSender", resourceCulture);
            }
        }
        
        internal static string ttSubject {
            get {
                return ResourceManager.GetString("ttSubject", resourceCulture);
            }
        }
        
        internal static string ttTo {
            get {
                return ResourceManager.GetString("ttTo", resourceCulture);
            }
        }
        
        internal static string ttVariable {
            get {
                return ResourceManager.GetString("ttVariable", resourceCulture);
            }
        }
        
        internal static string Tuesday {
            get {
                return ResourceManager.GetString("Tuesday", resourceCulture);
            }
        }
        
        internal static string txtDisclaimer {
            get {
                return ResourceManager.GetString("txtDisclaimer", resourceCulture);
            }
        }
        
        internal static string updateActionHeader0 {
            get {
                return ResourceManager.GetString("updateActionHeader0", resourceCulture);
            }
        }
        
        internal static string updateActionHeader1 {
            get {
                return ResourceManager.GetString("updateActionHeader1", resourceCulture);
            }
        }
        
        internal static string updateDownloaded {
            get {
                return ResourceManager.GetString("updateDownloaded", resourceCulture);
            }
        }
        
        internal static string updateDownloading {
            get {
                return ResourceManager.GetString("updateDownloading", resourceCulture);
            }
        }
        
        internal static string updateFileAvailable {
            get {
                return ResourceManager.GetString("updateFileAvailable", resourceCulture);
            }
        }
        
        internal static string updateFileNotFound {
            get {
                return ResourceManager.GetString("updateFileNotFound", resourceCulture);
            }
        }
        
        internal static string updateFileOK {
            get {
                return ResourceManager.GetString("updateFileOK", resourceCulture);
            }
        }
        
        internal static string updateFilesCheckSumError {
            get {
                return ResourceManager.GetString("updateFilesCheckSumError", resourceCulture);
            }
        }
        
        internal static string updateFilesDownloaded {
            get {
                return ResourceManager.GetString("updateFilesDownloaded", resourceCulture);
            }
        }
        
        internal static string updateFilesVerified {
            get {
                return ResourceManager.GetString("updateFilesVerified", resourceCulture);
            }
        }
        
        internal static string updateStartInstalling {
            get {
                return ResourceManager.GetString("updateStartInstalling", resourceCulture);
            }
        }
        
        internal static string updateSystemUpToDate {
            get {
                return ResourceManager.GetString("updateSystemUpToDate", resourceCulture);
            }
        }
        
        internal static string updateVerifyFile {
            get {
                return ResourceManager.GetString("updateVerifyFile", resourceCulture);
            }
        }
        
        internal static string updateWarning1 {
            get {
                return ResourceManager.GetString("updateWarning1", resourceCulture);
            }
        }
        
        internal static string Wednesday {
            get {
                return ResourceManager.GetString("Wednesday", resourceCulture);
            }
        }
    }
}
