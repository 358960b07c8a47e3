/*
 * Holds, for one part of a partial view model class, shared state: lookup tables with keyed
 * dictionaries, load and progress flags, batch counters, file names and a background worker.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Data;
using System.ComponentModel;
using ElraDor.Helper;
using DradaZo;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
    {
    public partial class ReadInViewModel : ObservableObject
        {
        string TableName;
        DataTable cmcode, tdcode, bicode;//反射到的数据库加工贸易4位代码、同地区代码、商品备案号


        /// <summary>
        /// Declared without an initializer, so these dictionaries are null until assigned.
        /// </summary>
        Dictionary<string, DataRow> cmCodeDictionary;
        Dictionary<string, DataRow> tdCodeDictionary;
        Dictionary<string, DataRow> biCodeDictionary;

        bool isLoadFinished;

        /// <summary>
        /// 风控业务对象
        /// </summary>
        DradaZo.RiskControlBizLogic riskControlBL;

        /// <summary>
        /// 读取得来的数据的字符串
        /// </summary>
        StringBuilder sb = new StringBuilder();

        #region 业务相关
        /// <summary>
        /// An outer string key selects an inner string-to-string map; null until assigned.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> DataInfo;
        private int insertIndex = 0;
        private int insertCount = 20000;
        private string ecompanyId;

        private Visibility PBStatus;

        #endregion

        private string readFileName;

        private string[] TifDngList;

        bool isDataLoadFinished;
        BackgroundWorker DataLoadWorkder;
        /// <summary>
        /// The only public field shown, so code outside the class can read or set it directly.
        /// </summary>
        public bool DoWorkStop;

        private Visibility FileLoadedIsFinished;

        private Visibility DataCheckIsFinished;

        private Visibility DataProcessIsFinished;

        bool isOK;

        #region 比对相关变量

        private bool onlyMatchGoodsNo;

        #endregion

        bool isDataOperate;//是否正在进行数据操作

        private string productFileName;
        }
    }
