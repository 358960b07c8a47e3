/*
 * Two plain data holders for picture descriptions: ImgName groups a heading, a list of image paths
 * and a description text, while PicExplain pairs a name with a description. Neither class raises
 * change notifications.
 */
using System.Collections.Generic;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class ImgName
    {
        private string _BigName;

        public string BigName
        {
            get { return _BigName; }
            set { _BigName = value; }
        }

        /// <summary>
        /// Starts as null because the constructor creates no list, so callers must assign one
        /// before adding paths.
        /// </summary>
        private List<string> _ImgPath;

        public List<string> ImgPath
        {
            get { return _ImgPath; }
            set { _ImgPath = value; }
        }

        private string _Explain;

        public string Explain
        {
            get { return _Explain; }
            set { _Explain = value; }
        }

        public ImgName() 
        {
        }
    }

    public class PicExplain
    {
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Explain;

        public string Explain
        {
            get { return _Explain; }
            set { _Explain = value; }
        }

  public PicExplain()
        {
        }
    }
}
