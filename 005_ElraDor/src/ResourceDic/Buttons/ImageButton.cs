/*
 * Provides a WPF button whose template image switches between normal, mouse-over, pressed and
 * disabled sources. The template must supply an Image named PART_Image, which OnApplyTemplate
 * caches. Press, enable-toggle, mouse-enter and mouse-leave changes all lead into UpdateImage,
 * which picks the source from the current state. Until a template is applied, the cached image is
 * null and UpdateImage does nothing. The first image therefore appears only once OnApplyTemplate
 * runs.
 */
#pragma warning disable CS0108 // 參考項目隱藏繼承的名稱
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ElraDor.ResourceDic.Buttons
{
    /// <summary>
    /// Declares the template contract. If the template lacks a matching Image, the as-cast in
    /// OnApplyTemplate yields null and the button shows no state images.
    /// </summary>
    [TemplatePart(Name = "PART_Image", Type = typeof(Image))]
    public class ImageButton : Button
    {
        #region Field

        /// <summary>
        /// 按钮中心显示的图像控件
        /// </summary>
        private Image image;

        #endregion

        #region Dependency Property

        /// <summary>
        /// MouseOver属性对应的依赖属性
        /// </summary>
        public static readonly DependencyProperty MouseOverImageProperty = DependencyProperty.Register("MouseOverImage", typeof(ImageSource), typeof(ImageButton), new UIPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// PressedImage属性对应的依赖属性
        /// </summary>
        public static readonly DependencyProperty PressedImageProperty = DependencyProperty.Register("PressedImage", typeof(ImageSource), typeof(ImageButton), new UIPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// DisabledImage属性对应的依赖属性
        /// </summary>
        public static readonly DependencyProperty DisabledImageProperty = DependencyProperty.Register("DisabledImage", typeof(ImageSource), typeof(ImageButton), new UIPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// NormalImage属性对应的依赖属性
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty = DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(ImageButton), new UIPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// ImageSize属性对应的依赖属性
        /// </summary>
        public static readonly DependencyProperty ImageSizeProperty = DependencyProperty.Register("ImageSize", typeof(Size?), typeof(ImageButton), new UIPropertyMetadata((PropertyChangedCallback)null));

        #endregion

        #region Property

        /// <summary>
        /// 鼠标悬停时显示的图像
        /// </summary>
        public ImageSource MouseOverImage
        {
            get { return (ImageSource)GetValue(MouseOverImageProperty); }
            set { SetValue(MouseOverImageProperty, value); }
        }

        /// <summary>
        /// 鼠标按下时显示的图像
        /// </summary>
        public ImageSource PressedImage
        {
            get { return (ImageSource)GetValue(PressedImageProperty); }
            set { SetValue(PressedImageProperty, value); }
        }

        /// <summary>
        /// 禁用时显示的图像
        /// </summary>
        public ImageSource DisabledImage
        {
            get { return (ImageSource)GetValue(DisabledImageProperty); }
            set { SetValue(DisabledImageProperty, value); }
        }

        /// <summary>
        /// 普通状态下显示的图像
        /// </summary>
        public ImageSource NormalImage
        {
            get { return (ImageSource)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        /// <summary>
        /// 图片尺寸
        /// </summary>
        public Size? ImageSize
        {
            get { return (Size?)GetValue(ImageSizeProperty); }
            set { SetValue(ImageSizeProperty, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static ImageButton()
        {
            // Makes WPF look up the default style keyed by ImageButton rather than by Button, so
            // that style's template is the one that should contain PART_Image.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
            // Overrides IsEnabled metadata for this type, keeping the default of true but adding a
            // callback so that enabling or disabling the button refreshes the image.
            IsEnabledProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata((object)true, new PropertyChangedCallback(OnIsEnabledChanged)));
        }

        #endregion

        #region Method

        /// <summary>
        /// 鼠标左键按下
        /// </summary>
        /// <param name="e"></param>
        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsPressedChanged(e);
            // IsPressed already holds its new value in this override, so UpdateImage picks the
            // pressed or released image.
            UpdateImage();
        }

        /// <summary>
        /// 是否禁用
        /// </summary>
        public static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Static metadata callback. The cast holds because the callback is registered only
            // through this type's IsEnabled metadata override.
            var imageButton = (ImageButton)d;
            imageButton.UpdateImage();
        }

        /// <summary>
        /// 鼠标进入
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Refreshes so that the mouse-over image can replace the normal or disabled one.
            UpdateImage();
        }

        /// <summary>
        /// 鼠标离开
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Refreshes so that the image falls back from the mouse-over source once the pointer
            // leaves.
            UpdateImage();
        }

        /// <summary>
        /// 更新图像
        /// 根据按钮状态（是否鼠标移入，是否鼠标按下，是否可用）显示不同的资源，
        /// 优先级：IsPressed => IsMouseOver => IsEnabled
        /// </summary>
        private void UpdateImage()
        {
            // Skips work before OnApplyTemplate has found PART_Image, or when the template has
            // none.
            if (image == null) return;

            // Each later check overrides the earlier one, so the effective order is Pressed, then
            // MouseOver, then Disabled, then Normal. A state whose image is null keeps the
            // previous choice. Example: pressed, with PressedImage null and MouseOverImage set,
            // shows MouseOverImage.
            ImageSource img = NormalImage;
            if (!IsEnabled && DisabledImage != null)//如果是禁用状态
            {
                img = DisabledImage;
            }
            if (IsMouseOver && MouseOverImage != null)
            {
                img = MouseOverImage;
            }
            if (IsPressed && PressedImage != null)
            {
                img = PressedImage;
            }

            // Can assign null when NormalImage is unset and no other state image applies, which
            // leaves the image empty.
            image.Source = img;
        }

        /// <summary>
        /// 控件模板应用改变时触发
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Read again on every template application, since a new template creates a new Image
            // instance.
            image = GetTemplateChild("PART_Image") as Image;

            // Needed because applying a template alone raises none of the state-change hooks
            // above.
            UpdateImage();//加载时初始化
        }

        #endregion
    }
}
