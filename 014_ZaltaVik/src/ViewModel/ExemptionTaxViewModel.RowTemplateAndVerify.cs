/*
 * Builds a DataGrid column whose cells show action buttons, text links and download-status labels,
 * and holds the startup defaults and the input check for the timed-declaration settings. The cell
 * template binds its elements to this view model rather than to the row item, so all rows react
 * together to IsVisibale and XXSCFS. SetDefualtValue reads the current date and, in
 * pre-declaration check mode, the declaration year-month from declarationProgressBizLogic.
 * HandlerVerify later checks those same SbYm, SDate and EDate properties and reports the first
 * problem in a message box.
 */
using System;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.Converters;
using ElraDor.WPFWindow;
using ZaltaVik;
using OnlineDeclarationAppAppBizLogic;
using System.Windows.Controls.Primitives;


namespace ZaltaVik.ViewModel
{
    public partial class ExemptionTaxViewModel : ObservableObject
    {
        #region Method

        /// <summary>
        /// 设置DataGrid行的模板
        /// </summary>
        /// <returns></returns>
        DataGridColumn SetDatagridTemplateColumn()
        {
            // The column is built from FrameworkElementFactory nodes instead of XAML, and WPF
            // creates the whole factory tree once for each cell it generates.
            DataGridTemplateColumn templateCol = new DataGridTemplateColumn();

            // An empty header leaves the column title blank.
            templateCol.Header = "";

            DataTemplate rdTemplate = new DataTemplate();

            // The root horizontal panel puts the button grid first and the download-status grid
            // second.
            FrameworkElementFactory stackFactory = new FrameworkElementFactory(typeof(StackPanel), "stackFactory");

            stackFactory.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

            // The children of this Grid set no row or column, so the two buttons and two text
            // links share one cell and are layered in the order they are appended.
            FrameworkElementFactory stckButton = new FrameworkElementFactory(typeof(Grid), "stckButton");

            stackFactory.AppendChild(stckButton);

            //Define button style
            string btnMainViewStyle = "MainButtonStyle";

            FrameworkElementFactory docManagerViewBtn = new FrameworkElementFactory(typeof(Button), "SBBtn");
            // SetResourceReference looks up the style key dynamically once the element is in the
            // tree. If no resource has that key, the button keeps its default style.
            docManagerViewBtn.SetResourceReference(FrameworkElement.StyleProperty, btnMainViewStyle);
            // Source = this takes the command from the view model, not from the row's DataContext,
            // so every row's button runs the same OpenCommand.
            docManagerViewBtn.SetValue(Button.CommandProperty, new Binding("OpenCommand") { Source = this });
            docManagerViewBtn.SetValue(FrameworkElement.MarginProperty, new Thickness(5, 0, 5, 0));
            stckButton.AppendChild(docManagerViewBtn);

            FrameworkElementFactory docManageShareBtn = new FrameworkElementFactory(typeof(Button), "SCBtn");
            docManageShareBtn.SetResourceReference(FrameworkElement.StyleProperty, btnMainViewStyle);
            docManageShareBtn.SetValue(Button.CommandProperty, new Binding("CheckCommand") { Source = this });
            docManageShareBtn.SetValue(FrameworkElement.MarginProperty, new Thickness(5, 0, 5, 0));
            stckButton.AppendChild(docManageShareBtn);

            FrameworkElementFactory sbText = new FrameworkElementFactory(typeof(TextBlock), "sbText");
            sbText.SetValue(TextBlock.TextProperty, "申报");
            sbText.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF0FB1CC")));
            sbText.SetValue(TextBlock.TextDecorationsProperty, TextDecorations.Underline);
            sbText.SetValue(FrameworkElement.CursorProperty, Cursors.Hand);
            stckButton.AppendChild(sbText);

            FrameworkElementFactory screenText = new FrameworkElementFactory(typeof(TextBlock), "screenText");
            screenText.SetValue(TextBlock.TextProperty, "查看");
            screenText.SetValue(FrameworkElement.MarginProperty, new Thickness(5, 0, 5, 0));
            screenText.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF0FB1CC")));
            screenText.SetValue(TextBlock.TextDecorationsProperty, TextDecorations.Underline);
            screenText.SetValue(FrameworkElement.CursorProperty, Cursors.Hand);
            stckButton.AppendChild(screenText);

            //根据下拉选择的状态控制页面控制【是否显示】
            BoolToVisibilityHiddenConverter convert = new BoolToVisibilityHiddenConverter();

            OD_StringToZhuanZSConverter zhuanzhConvert = new OD_StringToZhuanZSConverter();

            // The visibility of both buttons and the link texts follows IsVisibale through the
            // converter, so one change to IsVisibale updates every row at once.
            docManagerViewBtn.SetValue(Button.VisibilityProperty, new Binding("IsVisibale") { Source = this, Converter = convert });

            docManageShareBtn.SetValue(Button.VisibilityProperty, new Binding("IsVisibale") { Source = this, Converter = convert });

            // The enabled state comes from XXSCFS, passed through the converter with the parameter
            // "00". The same binding is applied to the 查看 text below.
            docManageShareBtn.SetValue(Button.IsEnabledProperty, new Binding("XXSCFS") { Source = this, Converter = zhuanzhConvert, ConverterParameter = "00" });

            screenText.SetValue(Button.IsEnabledProperty, new Binding("XXSCFS") { Source = this, Converter = zhuanzhConvert, ConverterParameter = "00" });
            screenText.SetValue(TextBlock.VisibilityProperty, new Binding("IsVisibale") { Source = this, Converter = convert });

            sbText.SetValue(Button.VisibilityProperty, new Binding("IsVisibale") { Source = this, Converter = convert });


            //text templet
            FrameworkElementFactory gridFactory = new FrameworkElementFactory(typeof(Grid), "gridFactory");
            stackFactory.AppendChild(gridFactory);

            // This label has no visibility binding, so it shows whatever IsVisibale is, unlike the
            // two links placed in the same grid cell.
            FrameworkElementFactory text1Factory = new FrameworkElementFactory(typeof(TextBlock), "text1Factory");
            text1Factory.SetValue(TextBlock.TextProperty, "已下载");
            text1Factory.SetValue(FrameworkElement.MarginProperty, new Thickness(5, 0, 5, 0));

            text1Factory.SetValue(FrameworkElement.CursorProperty, Cursors.Hand);
            gridFactory.AppendChild(text1Factory);

            FrameworkElementFactory text2Factory = new FrameworkElementFactory(typeof(TextBlock), "text2Factory");
            text2Factory.SetValue(TextBlock.TextProperty, "重新下载");
            text2Factory.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF0FB1CC")));
            text2Factory.SetValue(TextBlock.TextDecorationsProperty, TextDecorations.Underline);
            text2Factory.SetValue(FrameworkElement.CursorProperty, Cursors.Hand);
            gridFactory.AppendChild(text2Factory);

            FrameworkElementFactory text3Factory = new FrameworkElementFactory(typeof(TextBlock), "text3Factory");
            text3Factory.SetValue(TextBlock.TextProperty, "下载文件");
            text3Factory.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF0FB1CC")));
            text3Factory.SetValue(TextBlock.TextDecorationsProperty, TextDecorations.Underline);
            text3Factory.SetValue(FrameworkElement.CursorProperty, Cursors.Hand);
            // Both download links share the IsVisibale binding, so they appear or disappear
            // together.
            text2Factory.SetValue(TextBlock.VisibilityProperty, new Binding("IsVisibale") { Source = this, Converter = convert });
            text3Factory.SetValue(TextBlock.VisibilityProperty, new Binding("IsVisibale") { Source = this, Converter = convert });

            gridFactory.AppendChild(text3Factory);


            rdTemplate.VisualTree = stackFactory;

            // Only CellTemplate is set. DataGridTemplateColumn falls back to it when no editing
            // template exists, so a cell in edit mode shows the same elements.
            templateCol.CellTemplate = rdTemplate;
            return templateCol;
        }

        #endregion

        #region Client Method

        public void SetDefualtValue()
        {
            // If the stored current date is missing or blank, the method returns early without
            // touching any property, so SDate, EDate and DQUploadVisibility keep their previous
            // values.
            string currentDate = (string)declarationProgressBizLogic.GetS026Value("currentDate", "");
            if (string.IsNullOrWhiteSpace(currentDate))
            {
                return;
            }

            if (IsPreDeclarationCheck)
            {
                // In pre-declaration check mode the declaration year-month is preloaded from the
                // same store, and HandlerVerify later expects it in yyyyMM form.
                SbYm = (string)declarationProgressBizLogic.GetS026Value("1_yearMonth", "");
            }

            // Start and end both default to the current date. This passes HandlerVerify's
            // start-not-after-end rule, because equal dates compare as 0. DateTime.Parse uses the
            // current culture and throws FormatException for non-blank text it cannot read.
            SDate = DateTime.Parse(currentDate);
            EDate = DateTime.Parse(currentDate);

            // The upload area is set to Collapsed first and switched to Visible only when
            // App.IsDQXML is true, so it is hidden by default.
            DQUploadVisibility = Visibility.Collapsed;

            if (!ZaltaVik.App.IsDQXML)
            {
                return;
            }

            DQUploadVisibility = Visibility.Visible;
        }
        #endregion

        #region 申报校验
        // <summary>
        // 申报校验
        // <returns></returns>
        private bool HandlerVerify()
        {
            //1.若为个人所得税修改申报校验
            if (IsPreDeclarationCheck)
            {
                // The checks run in a fixed order and stop at the first failure, which shows one
                // message and returns false. The year-month checks apply only in pre-declaration
                // check mode.
                if (string.IsNullOrWhiteSpace(SbYm))
                {
                    ETRIMP_MessageBoxWPF.Show(null, "申报年月不能为空。", ETRIMP_MessageBoxCaption.信息提示, ETRIMP_MessageBoxIcon.INFO, ETRIMP_MessageBoxButtons.OK);
                    return false;
                }

                DateTime dTime;
                // Exactly six digits are accepted: four for the year and two for the month. A
                // month of 13, a separator or a five-digit value makes the parse fail. The null
                // provider means the current culture is used.
                if (!DateTime.TryParseExact(SbYm, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out dTime))
                {
                    ETRIMP_MessageBoxWPF.Show(null, "无效的申报年月。", ETRIMP_MessageBoxCaption.信息提示, ETRIMP_MessageBoxIcon.INFO, ETRIMP_MessageBoxButtons.OK);
                    return false;
                }
            }

            //2.定时申报执行时段格式校验
            DateTime? sDate = SDate;
            DateTime? eDate = EDate;

            // A missing start date is reported before the end date is checked.
            if (!sDate.HasValue)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请选择定时申报执行开始日期。", ETRIMP_MessageBoxCaption.信息提示, ETRIMP_MessageBoxIcon.INFO, ETRIMP_MessageBoxButtons.OK);
                return false;
            }

            if (!eDate.HasValue)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请选择定时申报执行截止日期。", ETRIMP_MessageBoxCaption.信息提示, ETRIMP_MessageBoxIcon.INFO, ETRIMP_MessageBoxButtons.OK);
                return false;
            }

            // Compare is positive only when the start is later than the end. A start one day after
            // the end gives 1 and fails the check, while equal dates give 0 and pass.
            int result = DateTime.Compare(sDate.Value, eDate.Value);
            if (result > 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "结束日期不能小于开始日期。", ETRIMP_MessageBoxCaption.信息提示, ETRIMP_MessageBoxIcon.INFO, ETRIMP_MessageBoxButtons.OK);

                return false;
            }

            // True means every check that applies to the current mode passed.
            return true;
        }

        #endregion
    }
}
