/*
 * Loads audit feedback records into shfkList and rewrites their status text, keeps SelectedDC in
 * step with the rows checked in ShowCollection, checks the selected records, reads column settings
 * from an XML file, and starts printing. ReadAuditDataList picks its data source from
 * GlobalSystemParam.CurrentSBVersionType and then calls ChangeMean, which walks the shfkList it
 * just filled. SelectedCustomsCollection updates SelectedDC from the current checks, and
 * CheckCurrentTable and HasSameSelectedKey read that dictionary. LoadXMLSetting fills _fKColumns
 * through LoadEntitiesDictionary, which filters XML elements by version type and entity name.
 */
using SyneTia;
using SyneTiaBizLogic;
using EvmeBex;
using CertificationEntities;
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml;
using ETRIMP_Common;
using System.IO;
using ETRIMP_InterfaceClassLibraryLogic;

namespace SyneTia.ViewModel
{
    public partial class CertificationCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// Maps each of seven status strings to a case index 0 to 6 for ChangeMean. It is static,
        /// so it is shared by every view model instance, and it is built once, on the first entity
        /// whose status text is not null.
        /// </summary>
        private static Dictionary<string, int> ChangeMean_Dictionary;

        #region Methods

        /// <summary>
        /// 查看反馈信息
        /// </summary>
        public void ReadAuditDataList()
        {
            // The formal version reads the feedback list through ReadWMAuditingFeedbackDataList,
            // and every other version reads it through ReadAuditingFeedbackDataList. Both results
            // are wrapped in a new ObservableCollection that replaces shfkList.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.FormalSB)
            {
                //获取海关查询结果数据
                shfkList = new ObservableCollection<DetailEntities.SC.dzydfk_info>(csQuery.ReadWMAuditingFeedbackDataList<DetailEntities.SC.dzydfk_info>());
            }
            else
            {
                //获取本地反馈单数据库数据
                shfkList = new ObservableCollection<DetailEntities.SC.dzydfk_info>(csQuery.ReadAuditingFeedbackDataList<DetailEntities.SC.dzydfk_info>());
            }

            if (shfkList != null)
            {
                // FontSize receives text formatted from HiddenString(25248) and the row count. For
                // example, three rows give the format filled with 3.
                FontSize = (string)FormatText(HiddenString(25248), shfkList.Count);
                //更改翻译
                ChangeMean();
            }

            // With rows present, the first row becomes both the selected grid item and the shown
            // Information. With no rows, two separate empty entities are used, so the detail view
            // is never left bound to null.
            if (shfkList != null && shfkList.Count != 0)
            {
                DataGridFeedBackSelectItem = shfkList[0];
                Information = DataGridFeedBackSelectItem;
            }
            else
            {
                DataGridFeedBackSelectItem = new DetailEntities.SC.dzydfk_info();
                Information = new DetailEntities.SC.dzydfk_info();
            }
        }

        /// <summary>
        /// 将反馈单中改为动态的状态进行翻译
        /// </summary>
        public void ChangeMean()
        {
            foreach (DetailEntities.SC.dzydfk_info entity in shfkList)
            {
                string caozuozt = null;
                // Entities whose status text is null are skipped. Texts that are not in the
                // dictionary keep their original value, because only a TryGetValue hit leads to
                // SetDetailMean.
                if ((caozuozt = GetDetailMean(entity) as string) != null)
                {
                    int c = 0;
                    if (ChangeMean_Dictionary == null)
                    {
                        // The capacity of 7 matches the seven Add calls. Add throws on a repeated
                        // key, so each status string must be distinct.
                        Dictionary<string, int> statusDictionary = new Dictionary<string, int>(7);
                        statusDictionary.Add((string)HiddenString(25274), 0);
                        statusDictionary.Add((string)HiddenString(25302), 1);
                        statusDictionary.Add((string)HiddenString(25326), 2);
                        statusDictionary.Add((string)HiddenString(7326), 3);
                        statusDictionary.Add((string)HiddenString(7350), 4);
                        statusDictionary.Add((string)HiddenString(7374), 5);
                        statusDictionary.Add((string)HiddenString(25358), 6);
                        ChangeMean_Dictionary = statusDictionary;
                    }

                    if (ChangeMean_Dictionary.TryGetValue(caozuozt, out c))
                    {
                        // Each index selects its own replacement text. For example, a status that
                        // maps to 2 is overwritten with HiddenString(25406).
                        switch (c)
                        {
                            case 0:
                                SetDetailMean(entity, HiddenString(25382));
                                break;
                            case 1:
                                SetDetailMean(entity, HiddenString(25394));
                                break;
                            case 2:
                                SetDetailMean(entity, HiddenString(25406));
                                break;
                            case 3:
                                SetDetailMean(entity, HiddenString(25418));
                                break;
                            case 4:
                                SetDetailMean(entity, HiddenString(25430));
                                break;
                            case 5:
                                SetDetailMean(entity, HiddenString(25442));
                                break;
                            case 6:
                                SetDetailMean(entity, HiddenString(25456));
                                break;
                        }
                    }
                }
            }
        }

        #region 设置选中的表体记录

        /// <summary>
        /// 设置选中的表体记录
        /// </summary>
        public void SelectedCustomsCollection()
        {

            try
            {
                // Only rows in ShowCollection are examined. Entries in SelectedDC whose rows are
                // not shown stay untouched, so selections made on other views of the data persist.
                if (ShowCollection.Count > 0)
                {
                    foreach (IDataInfo item in ShowCollection)
                    {
                        bool isContained = false;

                        if (SelectedDC.Keys.Contains((string)GetPrimaryKeyValue(item)))
                        {
                            isContained = true;
                        }

                        // A row that is already known is refreshed with the current item if it is
                        // still checked, or removed if it was unchecked. An unknown row is added
                        // only when it is checked, so SelectedDC ends up holding the checked rows
                        // keyed by primary key.
                        if (isContained)
                        {
                            if (IsDataInfoSelected(item))//选中
                            {
                                SelectedDC[(string)GetPrimaryKeyValue(item)] = item;
                            }
                            else//未选中
                            {
                                SelectedDC.Remove((string)GetPrimaryKeyValue(item));
                            }
                        }
                        else if (IsDataInfoSelected(item))
                        {
                            SelectedDC.Add((string)GetPrimaryKeyValue(item), item);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        #region 检查选中表体记录单证类型的合法性
        /// <summary>
        /// 检查当前选中单证类型没有错误
        /// </summary>
        /// <returns>true:正确 false:错误</returns>
        public bool CheckCurrentTable()
        {
            bool isJustOne = false;
            Dictionary<string, IDataInfo> collection = this.SelectedDC;
            // A null dictionary yields false, and so does an empty one, because the loop never
            // runs.
            if (collection == null)
            {
                return false;
            }

            foreach (KeyValuePair<string, IDataInfo> kvlOne in collection)
            {
                // The result is true as soon as any selected record has an SBFlag value that
                // differs from HiddenString(17330). It is false when every record carries that
                // value.
                if ((string)GetSBFlagValue(kvlOne.Value) != (string)HiddenString(17330))
                {
                    isJustOne = true;
                    break;
                }
            }
            return isJustOne;
        }
        #endregion
        /// <summary>
        /// 检查所有选中记录的同一属性值是否一致
        /// </summary>
        /// <returns></returns>         
        private bool HasSameSelectedKey()
        {
            string selectedKeyFirstOne = "";
            PropertyInfo objPrperty = null;
            IDataInfo selectedkeyValue;
            // Callers must make sure SelectedDC has at least one entry, because First throws
            // InvalidOperationException on an empty dictionary.
            var list = SelectedDC.First();
            selectedkeyValue = list.Value;
            PropertyInfo[] objPropertyArray = selectedkeyValue.GetType().GetProperties();
            int index = 0;
            // Reflection scans the first record's properties for the one named HiddenString(3444)
            // and takes its value as the reference text. If no such property exists, the reference
            // stays an empty string.
            while (true)
            {
                if (index >= objPropertyArray.Length)
                {
                    break;
                }
                objPrperty = objPropertyArray[index];
                if (objPrperty.Name.Equals(HiddenString(3444)))
                {
                    selectedKeyFirstOne = objPrperty.GetValue(selectedkeyValue, null).ToString();
                    break;
                }
                else
                {
                    index++;
                }
            }

            // Each record, the first one included, is compared with the reference through the same
            // property. The first mismatch returns false, and records that lack the property are
            // not compared.
            foreach (var item in SelectedDC)
            {
                selectedkeyValue = item.Value;
                objPropertyArray = selectedkeyValue.GetType().GetProperties();
                for (index = 0; index < objPropertyArray.Length; index++)
                {
                    objPrperty = objPropertyArray[index];
                    if (objPrperty.Name.Equals(HiddenString(3444)))
                    {
                        if (selectedKeyFirstOne != objPrperty.GetValue(selectedkeyValue, null).ToString())
                        {
                            return false;
                        }
                        break;
                    }
                }
            }

            return true;
        }

        #region Print

        /// <summary>
        /// 初始化XML设定
        /// </summary>
        private void LoadXMLSetting()
        {
            Dictionary<string, Dictionary<string, string>> entitiesValueObjects = LoadEntitiesDictionary(
                (string)HiddenString(14510),
                (string)HiddenString(3360)
            );
            // The existing dictionary is cleared rather than replaced, so any holder of the same
            // instance sees the reload.
            if (_fKColumns != null)
            {
                _fKColumns.Clear();
            }
            else
            {
                _fKColumns = new Dictionary<string, string>();
            }

            // A null result means the XML file could not be loaded. In that case _fKColumns stays
            // empty instead of keeping stale entries.
            if (entitiesValueObjects == null)
            {
                return;
            }

            var list = entitiesValueObjects.Values.Where(HasBothKeys);
            var enumColumns = list.Where(HasForeignKeyText);
            foreach (Dictionary<string, string> properties in enumColumns)
            {
                // Keys come from the HiddenString(20402) attribute and values from the language
                // text added under HiddenString(3360). A repeated key makes Add throw.
                _fKColumns.Add(properties[(string)HiddenString(20402)], properties[(string)HiddenString(3360)]);
            }
        }

        /// <summary>
        /// Loads the xml settings
        /// </summary>
        /// <param name="entityName">The entity name</param>
        /// <param name="languageName">The language name</param>
        /// <returns>Result</returns>
        public Dictionary<string, Dictionary<string, string>> LoadEntitiesDictionary(string entityName, string languageName)
        {
            Dictionary<string, Dictionary<string, string>> entityProperties = new Dictionary<string, Dictionary<string, string>>();

            // The settings file is resolved against the application base directory rather than the
            // working directory.
            string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)HiddenString(25468));

            XmlDocument doc = new XmlDocument();
            // With no XmlResolver, Load does not fetch external DTDs or entities that the file
            // refers to.
            doc.XmlResolver = null;
            try
            {
                doc.Load(fileName);
            }
            catch
            {
                // Any load failure returns null rather than an empty dictionary, which lets
                // callers tell a missing or broken file apart from one with no matches.
                return null;
            }

            try
            {
                XmlElement root = doc.DocumentElement;
                if (root != null)
                {
                    var entities = root.SelectNodes((string)HiddenString(25526) + entityName + (string)HiddenString(25534));
                    // This query, which combines the current version type with the entity name, is
                    // the one whose result is used.
                    entities = root.SelectNodes((string)HiddenString(25526) + (GlobalSystemParam.CurrentSBVersionType).ToString() + (string)HiddenString(25542) + entityName + (string)HiddenString(25534));
                    if (entities != null)
                    {
                        foreach (XmlElement itemOfEntities in entities)
                        {
                            // Every attribute of the element becomes an entry, with keys produced
                            // by MKVMHnsS9j and values by GetAttributeValue.
                            Dictionary<string, string> properties = itemOfEntities.Attributes.Cast<XmlAttribute>()
                                                                     .ToDictionary<XmlAttribute, string, string>(MKVMHnsS9j, GetAttributeValue);
                            if (itemOfEntities.SelectSingleNode(languageName) != null)
                            {
                                var node = itemOfEntities.SelectSingleNode(languageName);
                                if (node != null)
                                {
                                    // Add throws if an attribute already produced a key equal to
                                    // languageName.
                                    properties.Add(languageName, node.InnerText);
                                }
                            }

                            // A missing HiddenString(20402) attribute or a repeated value throws
                            // here. The outer catch rethrows the error as a new Exception that
                            // keeps the original as its inner exception.
                            entityProperties.Add(itemOfEntities.Attributes[(string)HiddenString(20402)].Value, properties);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                throw new Exception(exc.ToString(), exc);
            }

            return entityProperties;
        }

        /// <summary>
        /// 打印
        /// </summary>
        public string Print()
        {
            try
            {
                // The message text flag is cleared before printing starts, whether or not the
                // print succeeds.
                IsShowMessageText = false;

                return DZYD_Print();
            }
            catch (Exception)
            {
                // Failures are not propagated. The caller receives the text HiddenString(25548)
                // instead of the result from DZYD_Print.
                return (string)HiddenString(25548);
            }
        }
        #endregion
        #endregion
    }
}
