namespace GallaRen.Controls
{
    public interface IFmAutoMaskDynamicDataExchange
    {
        void DataToControl();
        void ControlToData();
    }
}
