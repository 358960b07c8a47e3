/*
 * Handles the export record form's field events, popup code lookups, business-type multi-selection
 * and saving. Text box, date picker, combo box and popup events all go through OtherMethod, which
 * formats, stores and checks the field and then closes both lookup lists. RefreshBusinessType
 * keeps the comma-joined names in dqh7x1NeaG and the comma-joined codes in DataEntity.businesstype
 * in step, capped at three entries. Submit inserts when KeyValue is blank and updates otherwise,
 * then refreshes the main list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.ResourceDic.Combobox;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using Entities;
using DetailEntities.SC;
using ElraDor.WPFWindow;
using System.Windows.Controls.Primitives;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
	public partial class ModifyOrAddSCExportViewModel : AddUpdBaseVM
	{
		#region 变量
		#endregion

		#region 方法
		/// <summary>
		/// 刷新列表菜单并重置错误信息
		/// </summary>
		private void ResetViewState()
		{
			SetMenuVisible(DataGridOneItemsSource);
			SetMenuVisible(DataGridTwoItemsSource);
			ErroEntity = new SCExportIsErrorEntity();
		}

		/// <summary>
		/// 加载popup数据
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		private void LoadBottomCollection(string name, string value)
		{
			// The same query result goes to whichever popup the name picks; any other name
			// discards it and leaves both lists unchanged.
			var dt = yns97NOs5j.QueryIcCodeByFlagAndCode(Ic_Type.Business_Type.ToString(), DataEntity.declarecustomsno.ToString(),
				DataEntity.businesstype, value);
			if (name == "cmcode")
			{
				BottomCollectionCmcode = dt;
				IsBottomListOpenCmcode = true;
			}
			else if (name == "tb_precode")
			{
				BottomCollectionSbCmcode = dt;
				IsBottomListOpenSbCmcode = true;
			}
		}

		private void SetBusinessType(string temp)
		{
			// Single quotes are doubled so typed text stays inside the SQL literal, and the
			// trailing % makes a prefix match: "O'K" gives place like 'O''K%', and null gives '%'.
			var keyword = string.Format("{0}{1}", (temp ?? string.Empty).Replace("'", "''"), "%");
			var condition = "place like '" + keyword + "'";
			BottomCollectionBicode = new ObservableCollection<CurrencyType>(scExportData.QueryData<CurrencyType>(condition));
		}

		protected override void Submit()
		{
			try
			{
				var paraDic = GetDataDic(DataEntity, tableColumnNames);
				// A blank KeyValue means a new record, whose key is taken from vc_code.
				if (string.IsNullOrWhiteSpace(KeyValue))
				{
					paraDic.Add(KeyName, DataEntity.vc_code);
					scExportData.InsertData(paraDic, TableName);
				}
				else
				{
					// The existing key overrides whatever the entity supplied for that column, so
					// updates target the loaded row.
					paraDic[KeyName] = KeyValue;   //主键
					scExportData.UpdateData(paraDic, TableName, KeyName);
				}
				// This runs only after a successful insert or update, because an exception skips
				// it and is logged and shown to the user.
				DetailCollectingViewModel.instance.RefreshData(DataEntity, KeyValue);
			}
			catch (Exception ex)
			{
				LogWriter.Error(ex, "报检出境储罐");
				ETRIMP_MessageBoxWPF.Show("保存失败：" + ex.Message);
			}

		}

		private void OtherMethod(ExCommandParameter obj)
		{
			if (obj.CommandPara is TextBox)
			{
				var textBox = (TextBox)obj.CommandPara;
				if (obj.EventArgs is KeyEventArgs)
				{
					var evet = obj.EventArgs as KeyEventArgs;
					// In the three lookup boxes, any key other than Enter returns here, so typing
					// alone triggers no formatting or checking.
					if (evet.Key != Key.Return)
					{
						if (textBox.Name == "cmcode" || textBox.Name == "tb_precode" || textBox.Name == "tb_business_type")
							return;
					}
				}
				else
				{
					// For non-key events, the code boxes are skipped while their lookup list is
					// open.
					if (textBox.Name == "cmcode" && IsBottomListOpenCmcode) return;
					if (textBox.Name == "tb_precode" && IsBottomListOpenSbCmcode) return;
				}

				// The exact type is compared, so only a TextChangedEventArgs reformats the entity
				// value.
				if (obj.EventArgs.GetType() == typeof(TextChangedEventArgs))
				{
					SetFormatValue(DataEntity, textBox, _filedsInfo[textBox.Name]);
				}

				if (textBox.Name == "tb_lot_no" && !string.IsNullOrEmpty(textBox.Text))
				{
					// Lot numbers are left-padded to four characters, for example "7" becomes
					// "0007"; longer text is kept as is.
					DataEntity.lot_no = textBox.Text.PadLeft(4, '0');
				}

				// The field is checked only when SetInputText reports true.
				if (SetInputText(textBox.Name, textBox.Text.Trim(), false, null, false))
				{
					CheckFieldValue(textBox.Name, textBox.Text.Trim());
				}
			}
			else if (obj.CommandPara is DatePicker)
			{
				var dp = (DatePicker)obj.CommandPara;
				if (SetInputText(dp.Name, dp.Text, false, null, false))
				{
					CheckFieldValue(dp.Name, dp.Text);
				}
			}
			else if (obj.CommandPara is DefinedComboBox)
			{
				var comboBox = (DefinedComboBox)obj.CommandPara;
				if (SetInputText(comboBox.Name, comboBox.Text, false, null, false))
				{
					CheckFieldValue(comboBox.Name, comboBox.Text);
				}
			}
			else if (obj.CommandPara is Popup)
			{
				CheckFieldValue("businesstype", DataEntity.businesstype);
			}

			// Paths that returned early above skip this, so their lists stay open.
			IsBottomListOpenCmcode = false;
			IsBottomListOpenSbCmcode = false;
		}

		/// <summary>
		/// popup中选中值更改事件
		/// 把选择列表中选中项显示到文本框中
		/// </summary>
		/// <param name="obj"></param>
		private void SbCmcodeValueChange(ExCommandParameter obj)
		{
			if (BottomCollectionSelectedItemSbCmcode == null) return;
			var evt1 = obj.EventArgs as KeyEventArgs;
			if (evt1 != null)
			{
				// Only Enter selects from the keyboard and is marked handled; events that are not
				// key events select at once.
				if (evt1.Key != Key.Return) return;
				evt1.Handled = true;
			}
			// The flag stays raised only while the text is assigned and the follow-up call runs.
			_isGetPopValueSbCmcode = true;
			SbCmcodeText = BottomCollectionSelectedItemSbCmcode["cmcode"].ToString();
			j3s93eWkTp(true);
			IsBottomListOpenSbCmcode = false;
			_isGetPopValueSbCmcode = false;
		}
		#endregion

		/// <summary>
		/// TextBoox按enter时弹窗出现，选中对应的内容，并赋值到TextBoox
		/// </summary>
		/// <param name="obj"></param>
		private void CmcodeValueChange(ExCommandParameter obj)
		{
			if (BottomCollectionSelectedItemCmcode == null) return;
			var evt1 = obj.EventArgs as KeyEventArgs;
			if (evt1 != null)
			{
				if (evt1.Key != Key.Return) return;
				evt1.Handled = true;
			}
			_isGetPopValueCmcode = true;
			// Both flags are raised for the assignment and lookup, then cleared once the list is
			// closed.
			_isGetPopValueSbCmcode = true;
			CmcodeText = BottomCollectionSelectedItemCmcode["cmcode"].ToString();
			FindCmcodeRow(out cmcodeRow, DataEntity.declarecustomsno, DataEntity.precode, DataEntity.opid, true, false);
			IsBottomListOpenCmcode = false;
			_isGetPopValueSbCmcode = false;
			_isGetPopValueCmcode = false;
		}

		/// <summary>
		/// 根据当前勾选的业务类型刷新已选业务类型，最多选三个
		/// </summary>
		private void RefreshBusinessType()
		{
			if (changedBusinessType == null) return;
			if (changedBusinessType.IsChecked)
			{
				// Contains is a substring test, so a name already inside the joined text is
				// ignored.
				if (dqh7x1NeaG.Contains(changedBusinessType.Name)) return;
				// Three names hold two commas, so Split returns three parts and a fourth check is
				// undone: "A,B,C" rejects "D".
				if (dqh7x1NeaG.IndexOf(',') > 0)
				{
					var parts = dqh7x1NeaG.Split(',');
					if (parts.Length > 2)
					{
						changedBusinessType.IsChecked = false;
						return;
					}
				}
				BusinessType = string.IsNullOrEmpty(dqh7x1NeaG) ? changedBusinessType.Name : dqh7x1NeaG + "," + changedBusinessType.Name;
				DataEntity.businesstype = string.IsNullOrEmpty(DataEntity.businesstype)
					? changedBusinessType.Code
					: DataEntity.businesstype + "," + changedBusinessType.Code;
				checkedBusinessTypes.Add(changedBusinessType);
				return;
			}

			// Removal handles three cases: the only entry, an entry followed by a comma, or the
			// last entry.
			if (dqh7x1NeaG.Contains(changedBusinessType.Name))
			{
				if (dqh7x1NeaG == changedBusinessType.Name)
				{
					dqh7x1NeaG = "";
					DataEntity.businesstype = "";
				}
				else if (dqh7x1NeaG.Contains(changedBusinessType.Name + ","))
				{
					dqh7x1NeaG = dqh7x1NeaG.Replace(changedBusinessType.Name + ",", "");
					DataEntity.businesstype = DataEntity.businesstype.Replace(changedBusinessType.Code + ",", "");
				}
				else
				{
					dqh7x1NeaG = dqh7x1NeaG.Replace(changedBusinessType.Name, "");
					DataEntity.businesstype = DataEntity.businesstype.Replace(changedBusinessType.Code, "");
				}

				// Removing the last entry leaves a trailing comma, for example "A,B" minus "B"
				// gives "A,", trimmed here to "A".
				if (dqh7x1NeaG.Length > 0 && dqh7x1NeaG.Substring(dqh7x1NeaG.Length - 1, 1) == ",")
				{
					dqh7x1NeaG = dqh7x1NeaG.Remove(dqh7x1NeaG.Length - 1);
				}

				if (DataEntity.businesstype.Length > 0 &&
					DataEntity.businesstype.Substring(DataEntity.businesstype.Length - 1, 1) == ",")
				{
					DataEntity.businesstype = DataEntity.businesstype.Remove(DataEntity.businesstype.Length - 1);
				}

				BusinessType = dqh7x1NeaG;
			}
			// The item is removed from checkedBusinessTypes even when its name was not found in
			// the joined text.
			checkedBusinessTypes.Remove(changedBusinessType);
		}

		private static void UncheckBusinessType(object obj)
		{
			((BusinessTypeCode)obj).IsChecked = false;
		}

		private bool CheckProvinceNameMatches(CurrencyType obj)
		{
			return obj.BusinessType == DataEntity.businesstype;
		}

		private static bool CheckProvinceNameStartsWith(object obj)
		{
			return ((CurrencyType)obj).BusinessType.StartsWith("");
		}
		private bool CheckProvinceNameEquals(CurrencyType obj)
		{
			return obj.BusinessType == DataEntity.businesstype;
		}
		private static bool CheckProvinceNameIsEmpty(object obj)
		{
			return ((CurrencyType)obj).BusinessType == "";
		}
	}
}
