// The strings of Properties/Resources.resx, one property a key, read in the current UI culture.
namespace Lanterex.Windows.Controls.Properties
{
    using System.Globalization;
    using System.Resources;

    internal static class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Lanterex.Windows.Controls.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        private static string Get(string name)
        {
            return ResourceManager.GetString(name, Culture);
        }

        internal static string AllOutputs_Tooltip => Get("AllOutputs_Tooltip");
        internal static string ColorStringValidation_BadHexA => Get("ColorStringValidation_BadHexA");
        internal static string ColorStringValidation_BadHexB => Get("ColorStringValidation_BadHexB");
        internal static string ColorStringValidation_BadHexG => Get("ColorStringValidation_BadHexG");
        internal static string ColorStringValidation_BadHexR => Get("ColorStringValidation_BadHexR");
        internal static string ColorStringValidation_BadRgbB => Get("ColorStringValidation_BadRgbB");
        internal static string ColorStringValidation_BadRgbCommas => Get("ColorStringValidation_BadRgbCommas");
        internal static string ColorStringValidation_BadRgbG => Get("ColorStringValidation_BadRgbG");
        internal static string ColorStringValidation_BadRgbR => Get("ColorStringValidation_BadRgbR");
        internal static string ColorStringValidation_HexMustStartWithHash => Get("ColorStringValidation_HexMustStartWithHash");
        internal static string ColorStringValidation_InvalidHexLength => Get("ColorStringValidation_InvalidHexLength");
        internal static string ColorStringValidation_ShortCut_BadHexA => Get("ColorStringValidation_ShortCut_BadHexA");
        internal static string ColorStringValidation_ShortCut_BadHexB => Get("ColorStringValidation_ShortCut_BadHexB");
        internal static string ColorStringValidation_ShortCut_BadHexG => Get("ColorStringValidation_ShortCut_BadHexG");
        internal static string ColorStringValidation_ShortCut_BadHexR => Get("ColorStringValidation_ShortCut_BadHexR");
        internal static string ColorStringValidation_StringCannotBeEmpty => Get("ColorStringValidation_StringCannotBeEmpty");
        internal static string ColorTextBox_InvalidByteException => Get("ColorTextBox_InvalidByteException");
        internal static string ComboCheckBox_All => Get("ComboCheckBox_All");
        internal static string ComboCheckBox_None => Get("ComboCheckBox_None");
        internal static string ComboCheckBox_SelectAll => Get("ComboCheckBox_SelectAll");
        internal static string ComboCheckBox_UnSelectAll => Get("ComboCheckBox_UnSelectAll");
        internal static string Fixed_Cancel => Get("Fixed_Cancel");
        internal static string Fixed_CopyrightLaw => Get("Fixed_CopyrightLaw");
        internal static string Fixed_Details => Get("Fixed_Details");
        internal static string Fixed_DeviceOrHostName => Get("Fixed_DeviceOrHostName");
        internal static string Fixed_FieldMaxLength => Get("Fixed_FieldMaxLength");
        internal static string Fixed_FileName => Get("Fixed_FileName");
        internal static string Fixed_Gateway => Get("Fixed_Gateway");
        internal static string Fixed_IPAddress => Get("Fixed_IPAddress");
        internal static string Fixed_Input => Get("Fixed_Input");
        internal static string Fixed_InputName => Get("Fixed_InputName");
        internal static string Fixed_LicenseAgreementCaption => Get("Fixed_LicenseAgreementCaption");
        internal static string Fixed_Licenses => Get("Fixed_Licenses");
        internal static string Fixed_No => Get("Fixed_No");
        internal static string Fixed_NonEnglishKeyboardChars => Get("Fixed_NonEnglishKeyboardChars");
        internal static string Fixed_OK => Get("Fixed_OK");
        internal static string Fixed_Output => Get("Fixed_Output");
        internal static string Fixed_OutputName => Get("Fixed_OutputName");
        internal static string Fixed_PartNumber => Get("Fixed_PartNumber");
        internal static string Fixed_Password => Get("Fixed_Password");
        internal static string Fixed_PresetName => Get("Fixed_PresetName");
        internal static string Fixed_Subnet => Get("Fixed_Subnet");
        internal static string Fixed_Version => Get("Fixed_Version");
        internal static string Fixed_WebAddress => Get("Fixed_WebAddress");
        internal static string Fixed_Yes => Get("Fixed_Yes");
        internal static string Label_Short_Left => Get("Label_Short_Left");
        internal static string Label_Short_Right => Get("Label_Short_Right");
        internal static string OSDCustomiser_CurrentMenu => Get("OSDCustomiser_CurrentMenu");
        internal static string PropertySupport_ExpressionNotProperty_Exception => Get("PropertySupport_ExpressionNotProperty_Exception");
        internal static string PropertySupport_NotMemberAccessExpression_Exception => Get("PropertySupport_NotMemberAccessExpression_Exception");
        internal static string PropertySupport_StaticExpression_Exception => Get("PropertySupport_StaticExpression_Exception");
        internal static string SelectOutputsToIncludeInPreset_Tooltip => Get("SelectOutputsToIncludeInPreset_Tooltip");
        internal static string Validation_InvalidCharList => Get("Validation_InvalidCharList");
        internal static string Validation_InvalidChars => Get("Validation_InvalidChars");
        internal static string Validation_LettersNosHyphenAllowed => Get("Validation_LettersNosHyphenAllowed");
        internal static string Validation_LettersNosPeriodsHyphenAllowed => Get("Validation_LettersNosPeriodsHyphenAllowed");
        internal static string Validation_MaxLengthChars => Get("Validation_MaxLengthChars");
        internal static string Validation_MaxLengthError => Get("Validation_MaxLengthError");
        internal static string Validation_MaxLength_WithPeriods => Get("Validation_MaxLength_WithPeriods");
        internal static string Validation_OnlyNo_ValidPort => Get("Validation_OnlyNo_ValidPort");
        internal static string Validation_OnlyNo_ValidTelnetPort => Get("Validation_OnlyNo_ValidTelnetPort");
        internal static string Validation_OnlyNosAllowed => Get("Validation_OnlyNosAllowed");
        internal static string Validation_OnlyNosAndPeriodsAllowed => Get("Validation_OnlyNosAndPeriodsAllowed");
    }
}
