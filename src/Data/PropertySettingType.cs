/*
 * Lists the roles a property can have; None means it feeds no script field.
 */
namespace EPiServer.modules.DorvoRix.Data
{
    public enum PropertySettingType
    {
        None,
        PageTitle,
        PageDescription,
        Keywords,
        PlainContent,
        RichContent,
        TinyMceContent,
        Url,
        HeaderH1,
        HeaderH2,
        HeaderH3
    }
}
