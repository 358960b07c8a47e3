/*
 * Backs a form for adding or editing one row of a record table that carries an optional PDF
 * attachment. Initial must run first: it loads the row by KeyValue or prepares a blank or reset
 * entity, and it records the original attachment path in SrcFjName. CheckAllValue fills
 * ErrorEntity and the message list from field rules, a duplicate check on tdh and attachment
 * checks. Submit inserts or updates the row through _bizLogic, then compares the current
 * attachment path with SrcFjName to delete or upload the file. Finally it raises a copy of the
 * entity as a change.
 */
using ElraDor.Helper;
using ETRIMP_Common;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using DradaZo;
using Entities;
using Entities.WM.RiskControlEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.IO;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument
{
   public class ModifyOrAddDomesticTransportationVoucherVM : RCAddUpdBaseViewModel
    {
      
        /// <summary>
        /// Set to true only while Initial runs and back to false at its end.
        /// </summary>
        public bool _isInital { get; set; }

        private gnysdz _dataEntity;
        public gnysdz DataEntity
        {
            get
            {
                return _dataEntity;
            }

            set
            {
                _dataEntity = value;
                
                RaisePropertyChanged("DataEntity");
            }
        }

        private gnysdzErrorEntity _errorEntity;
        public gnysdzErrorEntity ErrorEntity
        {
            get
            {
                return _errorEntity;
            }

            set
            {
                _errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        private ObservableCollection<Entities.WM.RiskControlEntities.xmht> _bottomCollectionWS;

        public ObservableCollection<Entities.WM.RiskControlEntities.xmht> BottomCollectionWS
        {
            get
            {
                return _bottomCollectionWS;
            }

            set
            {
                _bottomCollectionWS = value;
                this.RaisePropertyChanged("BottomCollectionWS");
            }
        }

        private Entities.WM.RiskControlEntities.xmht _bottomCollectionSelectedItemXy_no;
        public Entities.WM.RiskControlEntities.xmht BottomCollectionSelectedItemXy_no
        {
            get
            {
                return _bottomCollectionSelectedItemXy_no;
            }
            // Copies the chosen xmht's id, number and name into DataEntity, or blanks all three
            // when the selection is cleared. DataEntity must already exist, so Initial has to run
            // before the selection is set.
            set
            {
                _bottomCollectionSelectedItemXy_no = value;

                if (null != value)
                {
                    this.DataEntity.xmht_id = value.xmht_id;
                    this.DataEntity.xmht_no = value.xmht_no;
                    this.DataEntity.ht_mc  = value.ht_mc;
                }
                else
                {
                    this.DataEntity.xmht_id = string.Empty; ;
                    this.DataEntity.xmht_no = string.Empty; ;
                    this.DataEntity.ht_mc = string.Empty;
                }

                RaisePropertyChanged("BottomCollectionSelectedItemXy_no");
                
            }
        }

       public ICommand LostFocusCommond
        {
            get
            {
                // Each read of the property builds a new command instance.
                ICommand icommand = new RelayCommand<ExCommandParameter>(ModifyOrAddDomesticTransportationVoucherVM_LostFocusCommond);
                return icommand;
            }
        }

       public override void Initial()
       {
           this.listColNames = _bizLogic.GetTableColNames(this.TableName);
           _isInital = true;

           ErrorEntity = new gnysdzErrorEntity();

           // An empty KeyValue means add mode. A DataEntity left over from an earlier add is reset
           // with continueFields rather than replaced.
           if (string.IsNullOrWhiteSpace(this.KeyValue))
           {
               if (this.DataEntity == null)
               {
                   this.DataEntity = new gnysdz();
               }
               else
               {
                   this.ResetDataEntiyValue(DataEntity, continueFields);
               }
           }
           else
           {
               // Indexing [0] throws if no row matches the key.
               this.DataEntity = this._bizLogic.QueryEntityByColum<gnysdz>(this.TableName, this.KeyFiled, this.KeyValue)[0];
           }

           // Keeps the attachment path as loaded, with null turned into "", so WriteFjData can
           // call Equals on it and tell whether the path changed.
           SrcFjName = ( DataEntity .fj_name == null ? ""  : DataEntity .fj_name) ;

           _filedsInfo["row2col1"]["vertical"] = "Center";
           _filedsInfo["row2col2"]["vertical"] = "Center";
           
           _filedsInfo["row3col1"]["vertical"] = "Center";
          
           _isInital = false;
       }

       protected override void Submit()
       {    
    
           try
           {
               System.Collections.Generic.Dictionary<string, object> dic = base.GetDataDic(DataEntity, listColNames);

               // Captured before the insert sets KeyValue, so an empty value in the change event
               // marks an added row and a key marks an edited one.
               var changedType = this.KeyValue;

               if (string.IsNullOrWhiteSpace(this.KeyValue))
               {

                   // A new GUID becomes the key on both the entity and the column dictionary.
                   // Storing it back in KeyValue makes a second Submit update this row instead of
                   // inserting another.
                   var newKey = System.Guid.NewGuid().ToString();
                   DataEntity.SetPrimaryKeyValue(newKey);
                   dic.Add(this.KeyFiled, newKey);
                   dic.Add("UUID", DataEntity.xmht_id);
                   _bizLogic.InsertData(dic, this.TableName);
                   this.KeyValue = newKey;
               }
               else
               {
                   dic[this.KeyFiled] = this.KeyValue;
                   dic.Add("UUID", DataEntity.xmht_id);
                   _filedsInfo["row1col1"]["vertical"] = "Center";
                   _bizLogic.UpdateData(dic, this.TableName, this.KeyFiled);
               }

               // Attachments are handled after the row is saved. If the insert or update throws,
               // no upload or delete happens, and the exception is logged and passed on.
               WriteFjData();

               // Hands out a copy, so later edits to DataEntity do not change the recorded change.
               Entities.ParentClass  copyEntity = ETRIMP_Common.CommonFunctions.GetCopyObject<gnysdz>(DataEntity);

               base.ChangedDatas.Add(copyEntity);
               this.RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs (copyEntity, changedType));
               
           }
           catch (Exception e)
           {
               CommonFunctions.WriteExceptionLog(e, "操作Gnysdz数据源出现异常");
               throw;
           }
           
       }

       protected override void CheckAllValue()
       {
           // A fresh ErrorEntity clears the flags from any earlier check.
           ErrorEntity = new gnysdzErrorEntity();

           base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, false, null);

           var results = this._bizLogic.QueryEntityByColum<gnysdz>(this.TableName, "tdh", this.DataEntity.tdh);
           // Only the first match is compared. When editing record A whose tdh is unchanged, the
           // query returns A itself and no error is raised; any other row with that tdh flags a
           // duplicate.
           if (results != null && results.Count > 0 && results[0].gnysdz_id != KeyValue)
           {
               base.DataGridOneItemsSource.Add("该单据已存在");
               ErrorEntity.tdh = true;
           }

           // 检查文件是否存在
           if (!string.IsNullOrEmpty(DataEntity.fj_name) && System.IO.File.Exists(DataEntity.fj_name))
           {
               // 限制文件后辍名必须是已知文件类型
              var extention= System.IO.Path.GetExtension(DataEntity.fj_name).ToLower();

              // The extension is lower-cased first, so "a.PDF" passes. The return skips the size
              // check for a non-PDF file.
              if (!".pdf".Equals(extention))
              {
                  base.DataGridOneItemsSource.Add("文件类型必须为PDF文件");
                  ErrorEntity.fj_name = true;
                  return;
              }

              // 文件大小不能超过所限定的值
              if (CommonFunctions.GetFileSize(DataEntity.fj_name) > GlobalSystemParam.FjMaxSize)
              {
                  // The limit is divided by 1024 twice to show it in megabytes; for example,
                  // 5242880 is shown as 5.
                  base.DataGridOneItemsSource.Add("请选择小于" + GlobalSystemParam.FjMaxSize / 1024 / 1024 + "MB的文件");
                  ErrorEntity.fj_name = true;
              }

           }

       }

       protected override void SetFilePath()
       {
           // A picked file path goes into fj_name. CheckAllValue validates it later, and
           // WriteFjData uploads it on submit.
           this.DataEntity.fj_name = this.FjPath;
       }

       /// <summary>
       /// If there was an attachment and the path is now empty, the attachment is deleted. If the
       /// path is non-empty and differs from the original, the new file is uploaded. If the path is
       /// unchanged, or both paths are empty, nothing happens.
       /// </summary>
       private  void WriteFjData()
       {
           //附件被清空时删除现有的附件
           if (!string.IsNullOrEmpty(SrcFjName) && string.IsNullOrEmpty(DataEntity.fj_name))
           {
               this.DeleteFj(FjType.国内运输单据);
               return;
           }

           //附件路径有变化时上传新附件
           if (!string.IsNullOrEmpty(DataEntity.fj_name) && !SrcFjName.Equals(DataEntity.fj_name))
           {
               this.UploadFj(FjType.国内运输单据);
           }
       }

       private void  ModifyOrAddDomesticTransportationVoucherVM_LostFocusCommond(ExCommandParameter para)
       {
           try
           {
               if (para.Sender is TextBox)
               {
                   var tb = (TextBox)para.Sender;

                   // Despite the command's name, formatting runs only for TextChanged event
                   // arguments. The field settings are looked up by the TextBox name, and a
                   // missing name throws; the catch below logs that and does not pass it on.
                   if (para.EventArgs.GetType() == typeof(System.Windows.Controls.TextChangedEventArgs))
                   {
                       this.SetFormatValue(DataEntity, tb, _filedsInfo[tb.Name]);
                   }
               }
              

           }
           catch (Exception e)
           {
               CommonFunctions.WriteExceptionLog(e, "");
           }
       }
    }
}
