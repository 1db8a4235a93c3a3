/*
 * Lists the UI's region names as public string constants, each with a value equal to its field
 * name. The base class's GetRegionNames gathers public static literal string fields by reflection,
 * so adding a constant here also adds it to that list.
 */
namespace taldario.PDFCreator.UI.Presentation
{
    public class RegionNames : RegionNameCollection
    {
        /// <summary>
        /// Region lookups use the constant's value, so renaming a field without changing its string
        /// leaves the region name as it was.
        /// </summary>
        public const string ApplicationSettingsView = "ApplicationSettingsView";
        public const string ApplicationSettingsTabsRegion = "ApplicationSettingsTabsRegion";
        public const string ApplicationSaveCancelButtonsRegion = "ApplicationSaveCancelButtonsRegion";
        public const string ProfileSaveCancelButtonsRegion = "ProfileSaveCancelButtonsRegion";
        public const string GeneralSettingsTabContentRegion = "GeneralSettingsTabContentRegion";
        public const string GeneralSettingsRegion = "GeneralSettingsRegion";
        public const string GeneralSettingsButtonRegion = "GeneralSettingsButtonRegion";
        public const string DebugSettingsTabContentRegion = "DebugSettingsTabContentRegion";
        public const string TitleReplacementTabContentRegion = "TitleReplacementTabContentRegion";
        public const string LicenseSettingsRegion = "LicenseSettingsRegion";
        public const string PrinterSaveButtonRegion = "PrinterSaveButtonRegion";
        public const string SaveOutputFormatMetadataView = "SaveOutputFormatMetadataView";
        public const string TestButtonWorkflowEditorRegion = "TestButtonWorkflowEditorRegion";
    }
}
