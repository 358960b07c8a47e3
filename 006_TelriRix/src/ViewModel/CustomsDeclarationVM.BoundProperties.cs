/*
 * Holds the customs declaration screen's bindable state: flags, the selected tab, quick-filter
 * strings and selector indexes, panel visibilities, and the child view models for import, overdue
 * records, broker certification, declaration and export details. Each property wraps a private
 * field of the partial class, and every setter except ListCKDate's raises a change notification so
 * WPF bindings refresh. Setters do no equality check and no validation, so assigning the same
 * value still notifies. Code that writes the fields directly skips the notification.
 */
using ElraDor.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 报关单VM
    /// </summary>
    public partial class CustomsDeclarationVM : ScreenViewModel
    {
        #region 属性

        /// <summary>
        /// 是否可用
        /// </summary>
        public bool IsEnabledCargo
        {
            get
            {
                return isEnabledCargo;
            }
            set
            {
                // True or false is announced even when unchanged. The string passed must match the
                // property name exactly, or bound elements will not refresh.
                isEnabledCargo = value;
                RaisePropertyChanged("IsEnabledCargo");
            }
        }

        /// <summary>
        /// 是否显示预览图片
        /// </summary>
        public bool WaitImg
        {
            // WaitImg is backed by isQuerying, not a field of its own name, so writing isQuerying
            // directly changes what WaitImg returns without telling the view.
            get { return isQuerying; }
            set
            {
                isQuerying = value;
                RaisePropertyChanged("WaitImg");
            }
        }

        /// <summary>
        /// Excel导入VM
        /// </summary>
        public CustomsDeclarationImportVM ImportVM
        {
            get { return importViewModel; }
            set
            {
                // Replacing the import view model notifies, so bindings that path through ImportVM
                // move to the new instance. Null leaves those nested bindings without a source.
                importViewModel = value;
                RaisePropertyChanged("ImportVM");
            }
        }

        /// <summary>
        /// 选中标记
        /// </summary>
        public object SelectTag
        {
            get
            {
                // The tag is typed object, so whatever is assigned is kept as is in activeTabTag,
                // with no check of its type.
                return activeTabTag;
            }
            set
            {
                activeTabTag = value;
                RaisePropertyChanged("SelectTag");
            }
        }

        /// <summary>
        /// 进库日期
        /// </summary>
        public List<string> ListCKDate
        {
            get
            {
                return listCKDate;
            }
            set
            {
                // Unlike the neighbouring setters, this one raises no notification, so a new list
                // is seen only when a binding reads ListCKDate again. Adding to the same
                // List<string> is not signalled either, since that type reports no changes.
                listCKDate = value;
            }
        }

        /// <summary>
        /// 单据类型
        /// </summary>
        public int ListCKDateItemIndex
        {
            get
            {
                return listCKDateItemIndex;
            }
            set
            {
                // No range check ties this index to ListCKDate's count. Any int, including
                // negative ones, is stored and announced.
                listCKDateItemIndex = value;
                RaisePropertyChanged("ListCKDateItemIndex");
            }
        }

        /// <summary>
        /// 进库日期快捷查询条件
        /// </summary>
        public string QuickCKRQ
        {
            get
            {
                return quickCKRQ;
            }
            set
            {
                quickCKRQ = value;
                // The lambda form names the property through an expression, so renaming QuickCKRQ
                // carries into the notification. The string form used by the index properties must
                // be edited by hand.
                RaisePropertyChanged(() => this.QuickCKRQ);
            }
        }

        /// <summary>
        /// 单据类型
        /// </summary>
        public int ListBoxTypeItemIndex
        {
            get
            {
                return listBoxTypeItemIndex;
            }
            set
            {
                listBoxTypeItemIndex = value;
                RaisePropertyChanged("ListBoxTypeItemIndex");
            }
        }

        /// <summary>
        /// 审批类型快捷查询条件
        /// </summary>
        public string QuickSPLX
        {
            get
            {
                // QuickSPLX is backed by filterKey rather than a field named after it, so code
                // that edits filterKey changes this filter value silently.
                return filterKey;
            }
            set
            {
                filterKey = value;
                RaisePropertyChanged(() => this.QuickSPLX);
            }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public int ListBoxStateItemIndex
        {
            get
            {
                return listBoxStateItemIndex;
            }
            set
            {
                listBoxStateItemIndex = value;
                RaisePropertyChanged("ListBoxStateItemIndex");
            }
        }

        /// <summary>
        /// 备注快捷查询条件
        /// </summary>
        public string QuickSBZT
        {
            get
            {
                return quickSBZT;
            }
            set
            {
                quickSBZT = value;
                RaisePropertyChanged(() => this.QuickSBZT);
            }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public int ListBoxCheckStateItemIndex
        {
            get
            {
                return listBoxCheckStateItemIndex;
            }
            set
            {
                // This field is separate from the one behind ListBoxStateItemIndex, so the two
                // selectors keep independent positions.
                listBoxCheckStateItemIndex = value;
                RaisePropertyChanged("ListBoxCheckStateItemIndex");
            }
        }

        /// <summary>
        /// 状态快捷查询条件
        /// </summary>
        public string QuickJCZT
        {
            get
            {
                return quickJCZT;
            }
            set
            {
                quickJCZT = value;
                RaisePropertyChanged(() => this.QuickJCZT);
            }
        }

        /// <summary>
        /// 版权
        /// </summary>
        public string CopyRight
        {
            get
            {
                return copyRight;
            }
            set
            {
                copyRight = value;
                // Any string, null included, is stored and announced unchanged.
                RaisePropertyChanged("CopyRight");
            }
        }

        /// <summary>
        /// 发票系统可见性
        /// </summary>
        public Visibility InvoiceServerVisibility
        {
            get
            {
                return invoiceServerVisibility;
            }
            set
            {
                // Visibility is the WPF enum: Collapsed removes the element from layout, while
                // Hidden keeps its space. Which one a caller picks changes the layout.
                invoiceServerVisibility = value;
                RaisePropertyChanged("InvoiceServerVisibility");
            }
        }
        /// <summary>
        /// 匹配系统可见性
        /// </summary>
        public Visibility MatchingServerVisibility
        {
            get
            {
                // MatchingServerVisibility is backed by filterVisibility. Search for both names
                // when tracing who toggles this panel.
                return filterVisibility;
            }
            set
            {
                filterVisibility = value;
                RaisePropertyChanged("MatchingServerVisibility");
            }
        }
        /// <summary>
        /// 明细系统可见性
        /// </summary>
        public Visibility DetailServerVisibility
        {
            get
            {
                return detailServerVisibility;
            }
            set
            {
                detailServerVisibility = value;
                RaisePropertyChanged("DetailServerVisibility");
            }
        }
        /// <summary>
        /// 报关单查询系统可见性
        /// </summary>
        public Visibility KJRKVisibility
        {
            get
            {
                // KJRKVisibility is stored in kjrkVisibility, so any other code that touches that
                // field changes this panel's visibility without a notification.
                return kjrkVisibility;
            }
            set
            {
                kjrkVisibility = value;
                RaisePropertyChanged("KJRKVisibility");
            }
        }

        #endregion

        #region 过期管理属性

        /// <summary>
        /// 查询订单编号
        /// </summary>
        public string QueryBgdNo
        {
            get { return queryBgdNo; }
            set
            {
                // The number is stored untrimmed and unchecked, exactly as entered.
                queryBgdNo = value;
                RaisePropertyChanged("QueryBgdNo");
            }
        }

        /// <summary>
        /// 有效期过期提醒
        /// </summary>
        public bool IsRemind
        {
            // IsRemind reads and writes isDataChanged, so the reminder flag and any other use of
            // that field are one value. Setting either changes both.
            get { return isDataChanged; }
            set
            {
                isDataChanged = value;
                RaisePropertyChanged("IsRemind");
            }
        }

        /// <summary>
        /// 页面详细信息检查详情框可见性
        /// </summary>
        public Visibility InfoDetectVisibility
        {
            get
            {
                return infoDetectVisibility;
            }
            set
            {
                infoDetectVisibility = value;
                this.RaisePropertyChanged("InfoDetectVisibility");
            }
        }

        /// <summary>
        /// 海关备案信息VM
        /// </summary>
        public CustomsDeclarationOverdueViewModel OverdueViewModel
        {
            get { return overdueViewModel; }
            set
            {
                overdueViewModel = value;
                // Swapping the overdue view model notifies, so views bound through
                // OverdueViewModel rebind. The old instance is dropped here without any cleanup
                // call.
                RaisePropertyChanged("OverdueViewModel");
            }
        }

        /// <summary>
        /// 海关出口企业管理VM
        /// </summary>
        public ExportBrokerCertificationViewModel ExportBrokerViewModel
        {
            get { return brokerCertificationViewModel; }
            set
            {
                brokerCertificationViewModel = value;
                // The field name brokerCertificationViewModel differs from the property. The
                // notified string follows the property, which is the name bindings use.
                RaisePropertyChanged("ExportBrokerViewModel");
            }
        }

        /// <summary>
        /// 过期单据数量
        /// </summary>
        public string ShowDataCurrentNum
        {
            get { return showDataCurrentNum; }
            set
            {
                // The count is kept as a string, so callers format the number first; for example,
                // 12 overdue documents are assigned as "12".
                showDataCurrentNum = value;
                RaisePropertyChanged("ShowDataCurrentNum");
            }
        }

        /// <summary>
        /// 上传文件可见性
        /// </summary>
        public Visibility XtaiUploadingVisibility
        {
            // XtaiUploadingVisibility is stored in welviZoPanelVisibility, so the upload area and
            // any panel using that field share one visibility value.
            get { return welviZoPanelVisibility; }
            set
            {
                welviZoPanelVisibility = value;
                RaisePropertyChanged("XtaiUploadingVisibility");
            }
        }

        /// <summary>
        /// 申报VM
        /// </summary>
        public YcustomsDeclarationVM YcustomsDeclarationVM
        {
            get { return ycustomsDeclarationVM; }
            set
            {
                // Notifies under the property name, which here is the same as its type's name.
                ycustomsDeclarationVM = value;
                RaisePropertyChanged("YcustomsDeclarationVM");
            }
        }

        /// <summary>
        /// 出口明细VM
        /// </summary>
        public WelviZoCkmxInfoVM WelviZoCkmxInfoVM
        {
            // WelviZoCkmxInfoVM is stored in welviZoCkmxInfoViewModel, which the constructor sets.
            get { return welviZoCkmxInfoViewModel; }
            set
            {
                // Assigning here replaces whatever instance was held before and notifies bindings
                // under WelviZoCkmxInfoVM.
                welviZoCkmxInfoViewModel = value;
                RaisePropertyChanged("WelviZoCkmxInfoVM");
            }
        }

        /// <summary>
        /// 选中标签对象
        /// </summary>
        public Object TabSelectedItem
        {
            set
            {
                // TabSelectedItem is backed by pendingState, separate from activeTabTag behind
                // SelectTag. The selected tab object and the selected tag are therefore two values
                // that nothing here keeps in step.
                pendingState = value;
                RaisePropertyChanged(() => this.TabSelectedItem);
            }
            get
            {
                return pendingState;
            }
        }

        #endregion 
    }
}
