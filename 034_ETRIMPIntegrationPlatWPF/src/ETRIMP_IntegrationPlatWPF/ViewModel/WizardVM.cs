/*
 * Drives a step-by-step picture guide for one declaration process. The constructor picks the
 * Import or Export guide folder and reads an XML index of pictures and captions for the given
 * process and declaration mode. It groups the pictures into steps by their name prefix, scales the
 * display size to the screen work area and shows the first step. View commands then move between
 * steps, or enlarge one picture and walk through a step's pictures one at a time, first
 * snapshotting the passed visual into BackGroundImage. CurrentStep, its position in ImgStepPath
 * and the FirstImgVisibily and CloseVisibily flags set by CreatBitmap decide which moves are
 * allowed.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DradaZo;
using MahApps.Metro.Controls;
using System.Xml;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DetailEntities;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class WizardVM : ObservableObject
    {
        public WizardVM(string ProcessName)
        {
            try
            {
                // ImgPath has no trailing separator. The XML index is "{ImgPath}.xml" and the
                // pictures sit under the "{ImgPath}" folder, e.g. …\Resources\Guide\Import.xml and
                // …\Resources\Guide\Import\{ProcessName}\….
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Import)
                    ImgPath = AppDomain.CurrentDomain.BaseDirectory + @"Resources\Guide\" + "Import";
                else
                    ImgPath = AppDomain.CurrentDomain.BaseDirectory + @"Resources\Guide\" + "Export";
                // Order matters: CreatStepImgPath groups what LoadSelfXML read, SetImgSize scales
                // the base size once, and ImgStepPath.First() throws when no picture was read. Any
                // failure here, including a missing XML node, is only logged and leaves the wizard
                // partly filled.
                LoadSelfXML(ImgPath, ProcessName);
                CreatStepImgPath();
                SetImgSize();
                CreatBitmap(ImgStepPath.First());

                // The catalogue selection holds a caption, the same text SelectCatalogue later
                // uses to find a step.
                ListSelectItem = ImgStepPath.First().Explain;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "数据初始化失败！");
            }
        }

        /// <summary>
        /// 读取XML文件数据
        /// </summary>
        private void LoadSelfXML(string path, string Name)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // External resources referenced by the XML are not resolved while loading.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path + ".xml");

            string nodecodetype;
            if (ETRIMP_Common.GlobalSystemParam.DeclarationWays == ETRIMP_Common.CommonEnum.DeclarationWays.Singlecode)
            {
                // The value carries the closing quote and bracket of the XPath predicate, so the
                // query becomes root/{Name}/DeclareMethods[@type="Singlecode"].
                nodecodetype = "Singlecode\"]";
            }
            else
            {
                nodecodetype = "General\"]";
            }

            // SelectSingleNode returns null when the process or mode has no node, and ChildNodes
            // then throws; the constructor catches and logs it.
            XmlNode xn = xmlDoc.SelectSingleNode("root/" + Name + "/DeclareMethods[@type=\"" + nodecodetype);
            XmlNodeList nodeList = xn.ChildNodes;
            foreach (XmlNode xn1 in nodeList)
            {
                XmlElement xe = (XmlElement)xn1;
                // Name is "{path}\{process}\{ImgName}". The step grouping and the "Big_" insertion
                // below both parse this string.
                PicExplains.Add(new PicExplain
                {
                    Name = path + "\\" + Name + "\\" + xe.GetAttribute("ImgName"),
                    Explain = xe.GetAttribute("ImgExplain")
                });
            }
        }
        /// <summary>
        /// Holds one caption per step, added by CreatStepImgPath in the same order as ImgStepPath.
        /// </summary>
        private ObservableCollection<string> _catalogue = new ObservableCollection<string>();
        /// <summary>
        /// 目录
        /// </summary>
        public ObservableCollection<string> Catalogue
        {
            get
            {
                return _catalogue;
            }
            set
            {
                _catalogue = value;
                RaisePropertyChanged("Catalogue");
            }
        }

        private Cursor _mouseOverCursor = Cursors.Arrow;

        public Cursor MouseOverCursor
        {
            get { return _mouseOverCursor; }
            set
            {
                _mouseOverCursor = value;
                this.RaisePropertyChanged("MouseOverCursor");
            }
        }


        /// <summary>
        /// Cleared by CreatBitmap and set to the shrink hint when ImgShowHigh enlarges a picture;
        /// Pre and Next leave it unchanged.
        /// </summary>
        private string _tooltipMin;
        /// <summary>
        /// 关闭放大图片
        /// </summary>
        public string TooltipMin
        {
            get { return _tooltipMin; }
            set
            {
                _tooltipMin = value;
                this.RaisePropertyChanged("TooltipMin");
            }
        }



        private string _imgShowStory = string.Empty;
        /// <summary>
        /// 显示隐藏报关简介
        /// </summary>
        public string ImgShowStory
        {
            get { return _imgShowStory; }
            set
            {
                _imgShowStory = value;
                this.RaisePropertyChanged("ImgShowStory");
            }
        }

        /// <summary>
        /// CreatBitmap collapses it on the first step and shows it on middle steps; on the last
        /// step it keeps its previous value. Pre does nothing while it is collapsed.
        /// </summary>
        private Visibility _firstImgVisibily = Visibility.Collapsed;
        /// <summary>
        /// 第一张图片不显示前一步
        /// </summary>
        public Visibility FirstImgVisibily
        {
            get { return _firstImgVisibily; }
            set
            {
                _firstImgVisibily = value;
                this.RaisePropertyChanged("FirstImgVisibily");
            }
        }

        /// <summary>
        /// Visible only after CreatBitmap loads the last step. Next does nothing while it is
        /// visible.
        /// </summary>
        private Visibility _closeVisibily = Visibility.Collapsed;
        /// <summary>
        /// 最后一步显示关闭
        /// </summary>
        public Visibility CloseVisibily
        {
            get { return _closeVisibily; }
            set
            {
                _closeVisibily = value;
                this.RaisePropertyChanged("CloseVisibily");
            }
        }

        /// <summary>
        /// Set by CreatBitmap and used to locate the step in ImgStepPath; raises no change
        /// notification.
        /// </summary>
        private ImgName _currentStep;
        /// <summary>
        /// 当前Listbox选中的图片路径ImgName
        /// </summary>
        public ImgName CurrentStep
        {
            get { return _currentStep; }
            set { _currentStep = value; }
        }

        private ObservableCollection<ImageSource> _imgShow = new ObservableCollection<ImageSource>();
        /// <summary>
        /// 抽象的步骤图片加载
        /// </summary>
        public ObservableCollection<ImageSource> ImgShow
        {
            get { return _imgShow; }
            set
            {
                _imgShow = value;
                this.RaisePropertyChanged("ImgShow");
            }
        }

        private ImageSource _backGroundImage;
        /// <summary>
        /// 转换后的背景板图片
        /// </summary>
        public ImageSource BackGroundImage
        {
            get { return _backGroundImage; }
            set
            {
                _backGroundImage = value;
                this.RaisePropertyChanged("BackGroundImage");
            }
        }

        /// <summary>
        /// Base size before SetImgSize scales it; CreatBackgroundImg and CreatSingleImg use the
        /// scaled values.
        /// </summary>
        private int _imgWidth = 916;
        /// <summary>
        /// 图片初始宽度
        /// </summary>
        public int ImgWidth
        {
            get
            {
                return _imgWidth;
            }
            set
            {
                _imgWidth = value;
                this.RaisePropertyChanged("ImgWidth");
            }
        }
        private int _imgHeight = 624;
        /// <summary>
        /// 图片初始高度
        /// </summary>
        public int ImgHeight
        {
            get
            {
                return _imgHeight;
            }
            set
            {
                _imgHeight = value;
                this.RaisePropertyChanged("ImgHeight");
            }
        }
        private double _mulNum;
        /// <summary>
        /// 图片呈现比例
        /// </summary>
        public double MulNum
        {
            get
            {
                return _mulNum;
            }
            set
            {
                // Clamps to the range 1 to 1.3, so pictures never shrink below the base size or
                // grow past 1.3 times it; no change notification is raised.
                if (value < 1)
                    _mulNum = 1;
                else
                    _mulNum = value > 1.3 ? 1.3 : value;
            }
        }

        private List<ImgName> _imgStepPath = new List<ImgName>();
        /// <summary>
        /// 步骤图片路径列表
        /// </summary>
        public List<ImgName> ImgStepPath
        {
            get { return _imgStepPath; }
            set
            {
                _imgStepPath = value;
            }
        }

        private string _imgPath = string.Empty;
        /// <summary>
        /// 图片初始路径
        /// </summary>
        public string ImgPath
        {
            get { return _imgPath; }
            set
            {
                _imgPath = value;
            }
        }

        private List<PicExplain> _picExplains = new List<PicExplain>();
        /// <summary>
        /// 图片路径+图片名字和文字说明
        /// </summary>
        public List<PicExplain> PicExplains
        {
            get { return _picExplains; }
            set { _picExplains = value; }
        }


        private string _listSelectItem = string.Empty;
        /// <summary>
        /// 选中目录字符串
        /// </summary>
        public string ListSelectItem
        {
            get
            {
                return _listSelectItem;
            }
            set
            {
                _listSelectItem = value;
                this.RaisePropertyChanged("ListSelectItem");
            }
        }

        /// <summary>
        /// 创建背景板照片
        /// </summary>
        /// <param name="b"></param>
        private void CreatBackgroundImg(object b)
        {
            RenderTargetBitmap target;
            // Renders the passed object at the scaled size and 96 dpi; the cast throws unless it
            // is a Visual. Callers take this snapshot before replacing ImgShow, so it holds the
            // view as it was.
            target = new RenderTargetBitmap((int)(ImgWidth), (int)(ImgHeight), 96, 96, PixelFormats.Default);
            target.Render((Visual)b);
            BackGroundImage = target;
        }

        /// <summary>
        /// 设置Img图片动态尺寸
        /// </summary>
        public void SetImgSize()
        {
            // Example: a work area 1590 wide and 1010 high gives min(840/600, 1440/900) = min(1.4,
            // 1.6) = 1.4, clamped to 1.3, so 916x624 becomes 1191x811. A 700-high area gives 0.9,
            // clamped to 1, leaving the size unchanged.
            MulNum = Math.Round(Math.Min((System.Windows.SystemParameters.WorkArea.Height - 170) / 600, (System.Windows.SystemParameters.WorkArea.Width - 150) / 900), 1);
            // Multiplies the current size, so every further call would scale again; the
            // constructor calls it once.
            ImgWidth = Convert.ToInt32(ImgWidth * MulNum);
            ImgHeight = Convert.ToInt32(ImgHeight * MulNum);
        }

        /// <summary>
        /// 创建图片路径名字
        /// </summary>
        public void CreatStepImgPath()
        {
            // A step key is the image name up to its last '_'. "A\B\S1_1" and "A\B\S1_2" both
            // become step "A\B\S1". A name with no '_' makes Substring throw.
            var catalogue = PicExplains.Select(p => p.Name.Substring(0, p.Name.LastIndexOf('_'))).Distinct().ToList();
            foreach (var item in catalogue)
            {
                // Matching on the position of the last '_' as well as the prefix keeps "…\S10_1"
                // out of step "…\S1", even though it starts with that text. Pictures keep their
                // XML order within a step.
                var stepPics = PicExplains.Where(p => p.Name.LastIndexOf('_') == item.Length && p.Name.StartsWith(item)).ToList();
                // The first picture's caption names the whole step. When two steps share a
                // caption, SelectCatalogue always takes the first.
                ImgStepPath.Add(new ImgName
                {
                    BigName = item,
                    ImgPath = stepPics.Select(p => p.Name).ToList(),
                    Explain = stepPics.Select(p => p.Explain).FirstOrDefault()
                });
                Catalogue.Add(stepPics.Select(p => p.Explain).FirstOrDefault());
            }
        }

        /// <summary>
        /// 把每一步的图片和步骤说明名称显示
        /// </summary>
        /// <param name="path"></param>
        public void CreatBitmap(ImgName path)
        {
            // Loads every picture of the step without setting a decode size, unlike
            // CreatSingleImg.
            ImgShow.Clear();
            List<ImageSource> imgSource;
            imgSource = new List<ImageSource>();
            foreach (var item in path.ImgPath)
            {
                imgSource.Add(new BitmapImage(new Uri(item)));
            }
            // Assigning a new collection raises ImgShow's change notification.
            ImgShow = new ObservableCollection<ImageSource>(imgSource);
            CurrentStep = path;
            TooltipMin = null;
            MouseOverCursor = Cursors.Arrow;
            // A one-step guide takes this branch at index 0, so the close flag shows and
            // FirstImgVisibily keeps its value.
            if (ImgStepPath.IndexOf(CurrentStep) == ImgStepPath.Count - 1)
            {
                CloseVisibily = Visibility.Visible;
                return;
            }
            if (ImgStepPath.IndexOf(CurrentStep) == 0)
            {
                CloseVisibily = Visibility.Collapsed;
                FirstImgVisibily = Visibility.Collapsed;
            }
            else
            {
                CloseVisibily = Visibility.Collapsed;
                FirstImgVisibily = Visibility.Visible;
            }
        }

        /// <summary>
        /// 把单张图片显示出来
        /// </summary>
        /// <param name="path"></param>
        public void CreatSingleImg(string path)
        {
            ImgShow.Clear();
            List<ImageSource> imgSource = new List<ImageSource>();
            // Decodes at the scaled display size. Pre and Next pass a file path with "Big_"
            // appended to the folder name, e.g. …\Import\P\S1_2.png becomes
            // …\Import\PBig_\S1_2.png.
            imgSource.Add(new BitmapImage(new Uri(path))
            {
                DecodePixelHeight = ImgHeight,
                DecodePixelWidth = ImgWidth
            });
            ImgShow = new ObservableCollection<ImageSource>(imgSource);
        }

        public ICommand ShowHighImg
        {
            // Each read of the property builds a new command object; the same holds for the other
            // commands.
            get { return new RelayCommand<ExCommandParameter>(h => { ImgShowHigh(h); }); }
        }

        private void ImgShowHigh(ExCommandParameter h)
        {

            try
            {
                CreatBackgroundImg(h.Parameter);
                RoutedEventArgs myargs = h.EventArgs as RoutedEventArgs;
                // The clicked Image's source is taken as text; the enlarge branch below inserts at
                // its last '/'.
                string imglink = ((Image)myargs.OriginalSource).Source.ToString();

                // Clicks on a step with a single picture are ignored.
                if (CurrentStep.ImgPath.Count > 1)
                {
                    // A link containing "\Declare\" is treated as an enlarged picture, and
                    // clicking it returns to the whole step. Any other link is enlarged by
                    // inserting "Big_" before its last '/', e.g. …/P/S1_2.png becomes
                    // …/PBig_/S1_2.png.
                    if (imglink.Contains("\\Declare\\"))
                    {
                        CreatBitmap(CurrentStep);
                        ImgShowStory = "下一页";
                        TooltipMin = null;
                    }
                    else
                    {
                        CreatSingleImg(imglink.Insert(imglink.LastIndexOf('/'), "Big_"));
                        ImgShowStory = "上一页";
                        TooltipMin = "点击缩小图片";
                        MouseOverCursor = Cursors.Hand;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "数据初始化失败！");
            }
        }

        public ICommand PreCommand
        {
            get { return new RelayCommand<object>(e => Pre(e)); }
        }

        private void Pre(object parameter)
        {
            try
            {
                // Skipped while the previous-step control is collapsed.
                if (FirstImgVisibily != Visibility.Collapsed)
                {
                    CreatBackgroundImg(parameter);
                    // Reads the first image shown in the ContentControl; the cast throws, and is
                    // logged, for any other parameter type.
                    string imglink = ((ObservableCollection<ImageSource>)((ContentControl)parameter).Content).First().ToString();

                    // In the enlarged view, the link's file name is matched back to the step's
                    // paths. Single throws when no path, or more than one, contains it.
                    if (imglink.Contains("\\Declare\\"))
                    {
                        string imgName = imglink.Substring(imglink.LastIndexOf('/') + 1);
                        int index = CurrentStep.ImgPath.IndexOf(CurrentStep.ImgPath.Single(s => s.Contains(imgName)).ToString());
                        // Steps to the previous enlarged picture; at the step's first picture it
                        // falls back to the previous step.
                        if (index != 0)
                        {
                            string imgPath = CurrentStep.ImgPath[index - 1];
                            CreatSingleImg(imgPath.Insert(imgPath.LastIndexOf('\\'), "Big_"));
                        }
                        else
                        {
                            // Only moves the catalogue selection by caption. SelectCatalogue is
                            // the method that loads a step from ListSelectItem.
                            ListSelectItem = ImgStepPath[ImgStepPath.IndexOf(CurrentStep) - 1].Explain;
                        }
                    }
                    else
                    {
                        ListSelectItem = ImgStepPath[ImgStepPath.IndexOf(CurrentStep) - 1].Explain;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "数据初始化失败！");
            }
        }

        /// <summary>
        /// 下一步
        /// </summary>
        /// <param name="parameter"></param>
        private void Next(object parameter)
        {
            try
            {
                // CloseVisibily is visible only on the last step, so the + 1 step indexes below
                // stay in range.
                if (CloseVisibily != Visibility.Visible)
                {
                    CreatBackgroundImg(parameter);
                    string imglink = ((ObservableCollection<ImageSource>)((ContentControl)parameter).Content).First().ToString();

                    if (imglink.Contains("\\Declare\\"))
                    {
                        string imgName = imglink.Substring(imglink.LastIndexOf('/') + 1);
                        int index = CurrentStep.ImgPath.IndexOf(CurrentStep.ImgPath.Single(s => s.Contains(imgName)).ToString());
                        // Example: on the second of three pictures the index is 1, so the third is
                        // enlarged; on the third, the selection moves to the next step's caption.
                        if (index != CurrentStep.ImgPath.Count - 1)
                        {
                            string imgPath = CurrentStep.ImgPath[index + 1];
                            CreatSingleImg(imgPath.Insert(imgPath.LastIndexOf('\\'), "Big_"));
                        }
                        else
                        {
                            ListSelectItem = ImgStepPath[ImgStepPath.IndexOf(CurrentStep) + 1].Explain;
                        }
                    }
                    else
                    {
                        ListSelectItem = ImgStepPath[ImgStepPath.IndexOf(CurrentStep) + 1].Explain;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "数据初始化失败！");
            }
        }

        public ICommand NextCommand
        {
            get { return new RelayCommand<object>(e => Next(e)); }
        }


        public ICommand CatalogueCommand
        {
            get { return new RelayCommand<ExCommandParameter>(q => SelectCatalogue(q)); }
        }

        private void SelectCatalogue(ExCommandParameter q)
        {
            try
            {
                CreatBackgroundImg(q.Parameter);
                // Finds the step by caption. With no match FirstOrDefault yields null and
                // CreatBitmap throws, which is logged.
                var ImgWizard = ImgStepPath.Where(p => p.Explain.Equals(ListSelectItem));
                CreatBitmap(ImgWizard.FirstOrDefault());
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "数据初始化失败！");
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                // Setting DialogResult closes a window opened with ShowDialog; a null parameter
                // does nothing.
                return new RelayCommand<Window>((w) =>
                {
                    if (w != null)
                    {
                        w.DialogResult = false;
                    }
                });
            }
        }
    }
}
