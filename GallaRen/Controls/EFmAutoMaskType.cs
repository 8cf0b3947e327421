namespace GallaRen.Controls
{
    public enum EFmAutoMaskType
    {
        undefined, TitleValue, Title, TitleSubtitle, Slider, EmptySeparator, Separator, CheckboxWithTitleAndDescription, DropDownListWithTitleAndDescription
    }
}
