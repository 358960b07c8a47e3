/*
 * Carries the outcome of an add, change or delete: whether an edit happened, the EditAction, and
 * lists of new and old ParentClass objects. Failed, Succeed and Success are shared static
 * instances, so any change to their lists or properties is seen by every caller. The constructors
 * differ in how they fill the lists. The single-object and batch "new" forms take an explicit
 * EditAction. The old/new pair forms always set Modify.
 */
using Entities;
using System.Collections.Generic;

namespace ElraDor.Model
{
    /// <summary>
    /// 增删改查之后的结果
    /// </summary>
    public class EditDataResult
    {

        /// <summary>
        /// 失败的结果
        /// </summary>
        public static EditDataResult Failed = new EditDataResult(false);

        /// <summary>
        /// Success and Succeed point to this same object.
        /// </summary>
        public static EditDataResult Succeed = new EditDataResult(true);

        /// <summary>
        /// Succeed 的另一名称(034 风控的开票通知用)
        /// </summary>
        public static EditDataResult Success = Succeed;

        /// <summary>
        /// 编辑动作
        /// </summary>
        public EditAction EditAction { get; set; }

        /// <summary>
        /// 旧数据
        /// </summary>
        public List<ParentClass> OldEditDatas { get; set; }

        /// <summary>
        /// 新数据
        /// </summary>
        public List<ParentClass> NewEditDatas { get; set; }

        /// <summary>
        /// 是否已经编辑过
        /// </summary>
        public bool IsEdit { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="isEdit"></param>
        public EditDataResult(bool isEdit)
        {
            // Both lists start empty, and EditAction keeps its default value.
            NewEditDatas = new List<ParentClass>();
            OldEditDatas = new List<ParentClass>();
            this.IsEdit = isEdit;
        }

        /// <summary>
        /// 初始化一个新建的对象
        /// </summary>
        /// <param name="newData"></param>
        /// <param name="editAction"></param>
        /// <param name="isEdit"></param>
        public EditDataResult(ParentClass newData, EditAction editAction, bool isEdit)
        {
            // The single object is wrapped in a new one-item list. OldEditDatas is empty, not
            // null.
            this.EditAction = editAction;
            List<ParentClass> lstParentClass = new List<ParentClass>();
            lstParentClass.Add(newData);
            NewEditDatas = lstParentClass;
            OldEditDatas = new List<ParentClass>();
            this.IsEdit = isEdit;

        }
        /// <summary>
        /// 初始化一批新建的对象
        /// </summary>
        /// <param name="newDatas"></param>
        /// <param name="editAction"></param>
        /// <param name="isEdit"></param>
        public EditDataResult(List<ParentClass> newDatas, EditAction editAction, bool isEdit)
        {
            this.EditAction = editAction;
            // The caller's list is stored as is, so later changes to it show up here.
            this.NewEditDatas = newDatas;
            this.OldEditDatas = new List<ParentClass>();
            this.IsEdit = isEdit;
        }

        /// <summary>
        /// 初始化一个修改/删除的对象
        /// </summary>
        /// <param name="newData"></param>
        /// <param name="oldData"></param>
        /// <param name="isEdit"></param>
        public EditDataResult(ParentClass newData, ParentClass oldData, bool isEdit)
        {
            // EditAction is fixed to Modify whatever the inputs are.
            this.EditAction = EditAction.Modify;
            List<ParentClass> lstParentClass = new List<ParentClass>();
            lstParentClass.Add(newData);
            NewEditDatas = lstParentClass;
            // When oldData is null, OldEditDatas is never assigned and stays null, unlike the
            // other constructors, which give an empty list.
            if (oldData != null)
            {
                List<ParentClass> lstOldParentClass = new List<ParentClass>();
                lstOldParentClass.Add(oldData);
                this.OldEditDatas = lstOldParentClass;
            }
            this.IsEdit = isEdit;
        }

        /// <summary>
        /// 初始化一批修改/删除的数据
        /// </summary>
        /// <param name="newDatas"></param>
        /// <param name="oldDatas"></param>
        /// <param name="isEdit"></param>
        public EditDataResult(List<ParentClass> newDatas, List<ParentClass> oldDatas, bool isEdit)
        {
            this.EditAction = EditAction.Modify;
            this.NewEditDatas = newDatas;
            // Both lists are stored as passed, so either may be null if the caller passes null.
            this.OldEditDatas = oldDatas;
            this.IsEdit = isEdit;
        }
    }
}
