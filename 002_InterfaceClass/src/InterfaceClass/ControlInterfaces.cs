/*
 * Declares the control interfaces that a calculation screen may implement, one for each button or
 * feature. It also declares an image-style enum, an axis enum and a component that holds help
 * texts for dropdown options.
 */
namespace InterfaceClass
{
    //GameManager上的界面控制接口，GameSceneFactory按接口连接对应按钮
    public interface IReturnCtrl
    {
        void returnBtnClicked();
    }

    /// <summary>
    /// IHelpCtrl has no members, as does ISetCtrl below, so a screen is matched to it only by its
    /// type.
    /// </summary>
    public interface IHelpCtrl
    {
    }

    public interface ISetCtrl
    {
    }

    public interface ISaveCtrl
    {
        string typeStr { get; set; }
        string spriteStr { get; set; }
        void saveFile(string fileName);
    }

    public interface ICalculateCtrl
    {
        void setInstructElements();
        void calculateBtnClicked();
    }

    public interface IClearCtrl
    {
        void clearBtnClicked();
    }

    public interface IAutoSaveCtrl
    {
        bool isAutoFileExist { get; }
        void autoLoadFile();
        void createNewFile();
    }

    //图片的尺寸样式
    public enum ImageStyle
    {
        GameImage1,
        GameImage2,
        GameImage3,
        HelpImage,
    }

    //轴方向，与计算方法的模式编号一致（1为x轴）
    public enum ExchangeDirection
    {
        /// <summary>
        /// The value 1 lets the enum be cast directly to the calculation's mode number.
        /// </summary>
        Horizontal = 1,
    }

    //下拉框中各选项的帮助提示内容
    public class DropdownCtrl : UnityEngine.MonoBehaviour
    {
        public string[] optionsHelpsStr;
    }
}
