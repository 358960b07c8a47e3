// The exchange-rate feedback dialog's view model and host that PIMVerificationViewModel.Commands (ShowDbRatesFeedbackWindow)
// names and that stand nowhere, written from that caller and its twin AddUpdExportAjustViewModel: the dialog
// WPF_ModifyOrAddDbRatesFeedback shows the feedback record (jlfk_info, whose columns its fields are named after);
// what the opener puts in its winShow becomes the form's DataContext, and the save writes the record to jlfk_info.
using System.Collections.Generic;
using System.Windows;
using ElraDor.WPFWindow;
using Entities;
using Entities.SC.PIMVerificationEntities;
using ETRIMP_Common;
using TalviFen;
using DalraRex.ViewModel;

namespace DalraRex
{
    public partial class WPF_ModifyOrAddDbRatesFeedback
    {
        private FormHost _winShow;

        /// <summary>The form's host: its Content is the form's view model.</summary>
        public FormHost winShow
        {
            get { return _winShow ?? (_winShow = new FormHost(this)); }
        }

        public class FormHost
        {
            private readonly FrameworkElement _form;

            public FormHost(FrameworkElement form)
            {
                _form = form;
            }

            public object Content
            {
                get { return _form.DataContext; }
                set { _form.DataContext = value; }
            }
        }
    }
}

namespace DalraRex.ViewModel
{
    /// <summary>登记汇率反馈 (jlfk_info): add or modify the chosen feedback record.</summary>
    public class AddUpdateDbRatesFeedback : AddUpdBaseVM
    {
        private readonly BizLogic bizLogic = new BizLogic();
        private List<string> listColNames;
        private jlfk_info _DataEntity;

        public jlfk_info DataEntity
        {
            get { return _DataEntity; }
            set
            {
                _DataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>The dialog window (the opener's win).</summary>
        public Window parent
        {
            get { return ThisWin; }
            set { ThisWin = value; }
        }

        public AddUpdateDbRatesFeedback()
        {
            TableName = "jlfk_info";
            EntityName = "jlfk_info";
            KeyFiled = "jlfk_ID";
        }

        /// <summary>The record the dialog opens with.</summary>
        public void SetOriginalValue(ParentClass value)
        {
            DataEntity = (jlfk_info)value;
        }

        public void InitControls()
        {
            Initial();
        }

        public override void Initial()
        {
            listColNames = bizLogic.GetTableColNames(TableName);
            IsAllEnabled = true;
            if (DataEntity == null)
            {
                DataEntity = new jlfk_info();
            }
        }

        protected override void Submit()
        {
            try
            {
                var dic = GetDataDic(DataEntity, listColNames);
                dic[KeyFiled] = DataEntity.GetPrimaryKeyValue();
                if (IsAdd)
                {
                    bizLogic.InsertData(dic, TableName);
                }
                else
                {
                    bizLogic.UpateData(dic, TableName, KeyFiled);
                }
                PIMVerificationViewModel.instance.RefreshCollection(DataEntity, DataEntity.GetPrimaryKeyValue());
            }
            catch (System.Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "AddUpdateDbRatesFeedback");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                throw;
            }
        }
    }
}
