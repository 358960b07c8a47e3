/*
 * Assigns one chosen code to a batch of customs declarations from a dialog.
 * Wpf_AllocationRelations runs first: it loads the selectable codes from t_cuscw_pub_dbfcode,
 * filtered by declare system type and a feature flag, and stores the declarations and whether they
 * are keyed by product or cargo. When the user confirms with a non-empty selection, OkCommand
 * queues UpdateAllocationRelations on the UI dispatcher, which writes the code into the xgdm
 * column of t_cuscw_ckbgd_jbxx for each stored declaration's key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using MahApps.Metro.Controls;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using MiroMex;
using ETRIMP_Common;
using System.Windows.Controls;
using Entities.CustomsDeclaration;
using TelriRix.Model;
using System.Windows;
using System.Windows.Input;

namespace TelriRix.ViewModel
{
    public class AllocationRelationsVM: ObservableObject
    {
        CustomerDeclarationQuery business;
        /// <summary>
        /// Starts with an empty code list and empty texts, so bindings show blanks until
        /// Wpf_AllocationRelations fills them.
        /// </summary>
        public AllocationRelationsVM()
        {
            business = new CustomerDeclarationQuery();
            ComboBoxCollections = new ObservableCollection<t_dbfcode_info>();
            GlywbComBoxText = "";
            NumDoubtfulPoint = "";
        }

        #region Property
        private ObservableCollection<t_dbfcode_info> comboBoxCollections;
        public ObservableCollection<t_dbfcode_info> ComboBoxCollections
        {
            get { return comboBoxCollections; }
            set 
            { 
                comboBoxCollections = value;
                this.RaisePropertyChanged("ComboBoxCollections");
            }
        }

        /// <summary>
        /// Backs GlywbComBoxText, the selected code that OkCommand passes to the update.
        /// </summary>
        private string selectedValue;
        public string GlywbComBoxText
        {
            get { return selectedValue; }
            set 
            { 
                selectedValue = value;
                this.RaisePropertyChanged("GlywbComBoxText");
            }
        }      

        private bool flInAdvanceIsOpen;
        public bool FlyPanelIsOpen
        {
            get { return flInAdvanceIsOpen; }
            set 
            {
                flInAdvanceIsOpen = value;
                this.RaisePropertyChanged("FlyPanelIsOpen");
            }
        }

        private string numDoubtfulPoint;
        public string NumDoubtfulPoint
        {
            get { return numDoubtfulPoint; }
            set 
            {
                numDoubtfulPoint = value;
                this.RaisePropertyChanged("NumDoubtfulPoint");
            }
        }

        /// <summary>
        /// Set by Wpf_AllocationRelations; decides which key column and which declaration field
        /// identify the rows to update.
        /// </summary>
        private Inquire CargoOrProduct { get; set; }

        private ObservableCollection<CustomsDeclarationForExport> customsDeclarationCopy;

        private ObservableCollection<CustomsDeclarationForExport> CustomsDeclarationCopy
        {
            get { return customsDeclarationCopy; }
            set { customsDeclarationCopy = value; }
        }
        #endregion

        #region UpdateAllocationRelations
        /// <summary>
        /// Builds one column/value pair and a key list, then asks the business layer to update rows
        /// whose pr_keyname matches any key. CustomsDeclarationCopy is read here, so
        /// Wpf_AllocationRelations must have run first; if CargoOrProduct is neither value, the key
        /// list stays empty and the key name is an empty string.
        /// </summary>
        public void UpdateAllocationRelations(string selectedValue)
        {
            try
            {
                Dictionary<string, object> entity = new Dictionary<string, object>();
                List<string> headerIDs = new List<string>();
                string pr_keyname = string.Empty;

                entity.Add("xgdm", selectedValue);               

                // Product mode matches rows on bgd_no and cargo mode on ckbgd_ID; three stored
                // declarations give three keys taken from that field.
                if (CargoOrProduct == Inquire.Product)
                {
                    headerIDs = CustomsDeclarationCopy.Select(e => e.bgd_no).ToList();
                    pr_keyname = "bgd_no";
                }
                else if (CargoOrProduct == Inquire.Cargo)
                { 
                    headerIDs = CustomsDeclarationCopy.Select(e => e.ckbgd_ID).ToList();
                    pr_keyname = "ckbgd_ID";
                }

                business.UpdateTableInfo("t_cuscw_ckbgd_jbxx", entity, pr_keyname, headerIDs);
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the full text of the original, stack trace
                // included, as its message.
                throw new Exception(ex.ToString(), ex);
            }
        }
        #endregion

        #region Wpf_AllocationRelations
        public void Wpf_AllocationRelations(ObservableCollection<CustomsDeclarationForExport> customsDeclarationCopy, Inquire cargoOrProduct)
        {
            // The two branches exclude different codes; each also drops one further code when
            // GlobalSystemParam.IsHaveJyhxFunction is false.
            if(GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SX)
            {
                this.ComboBoxCollections = new ObservableCollection<t_dbfcode_info>(business.GetTableInfo<t_dbfcode_info>("t_cuscw_pub_dbfcode").Where(e => e.dbfcode != "PT|2" && e.dbfcode != "PT|1" && e.dbfcode != "GAT"));

                if (!GlobalSystemParam.IsHaveJyhxFunction)
                {
                    // Only the first matching entry is removed, and a missing one is skipped.
                    var dbfcode_info = this.ComboBoxCollections.Where(e => e.dbfcode.Equals("8")).FirstOrDefault();
                    if (dbfcode_info != null)
                    {
                        this.ComboBoxCollections.Remove(dbfcode_info);
                    }
                }
            }
            else
            {
                this.ComboBoxCollections = new ObservableCollection<t_dbfcode_info>(business.GetTableInfo<t_dbfcode_info>("t_cuscw_pub_dbfcode").Where(e =>
                e.dbfcode != "GPT|1" && e.dbfcode != "GPT|2"));

                if (!GlobalSystemParam.IsHaveJyhxFunction)
                {
                    var dbfcode_info = this.ComboBoxCollections.Where(e => e.dbfcode.Equals("8225673")).FirstOrDefault();
                    if (dbfcode_info != null)
                    { 
                        this.ComboBoxCollections.Remove(dbfcode_info);
                    }
                }
            }
           
            this.CargoOrProduct = cargoOrProduct;
            this.CustomsDeclarationCopy = customsDeclarationCopy;

            // Puts the number of passed declarations into the message, e.g. 5 for five rows.
            this.NumDoubtfulPoint = string.Format("选中 {0} 条数据", customsDeclarationCopy.Count);
        }
        #endregion

        /// <summary>
        /// Builds a new command on each read; it sets DialogResult to false on the window given as
        /// parameter, closing a window opened with ShowDialog, and ignores null.
        /// </summary>
        public ICommand PzglbBtnClose
        {
            get 
            { 
                return new RelayCommand<Window>(e => 
                {
                    if (e != null)
                    {
                        e.DialogResult = false;
                    }
                }); 
            }
        }

        /// <summary>
        /// Does nothing while no code is selected.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(() => 
                {
                    if (!string.IsNullOrEmpty(GlywbComBoxText))
                    {
                        System.Action action = () =>
                        {
                            this.UpdateAllocationRelations(this.GlywbComBoxText);
                        };

                        // BeginInvoke only queues the update, so FlyPanelIsOpen turns true before
                        // the update runs, and an exception from it surfaces on the dispatcher
                        // rather than here.
                        Application.Current.Dispatcher.BeginInvoke(action, new object[0]);

                        this.FlyPanelIsOpen = true;
                    }
                });
            }
        }
    }
}
