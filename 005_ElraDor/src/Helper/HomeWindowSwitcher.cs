/*
 * Maps string keys to window-switch callbacks of two delegate shapes, one taking a string and one
 * taking an object, kept in one shared dictionary. A key holds only its latest registration of
 * either shape. Do looks up the key and runs the callback only when its stored shape matches the
 * overload called.
 */
using System.Collections.Generic;

namespace ElraDor.Helper
{
    /// <summary>
    /// Window切换器，非线程安全
    /// </summary>
    public class HomeWindowSwitcher
    {
        public delegate void WindowSwitcher(string i);
        public delegate void WindowSwitcherObj(object obj);

        /// <summary>
        /// 页面切换实体存放集合
        /// </summary>
        private readonly Dictionary<string, System.Delegate> _entrys;
        public HomeWindowSwitcher()
        {
            _entrys = new Dictionary<string, System.Delegate>();
        }

        public void Add(string key, WindowSwitcher windowSwitcher)
        {
            if (_entrys.ContainsKey(key))
            {
                _entrys.Remove(key);
            }
            // Removing first lets a re-registration replace the old entry, since Dictionary.Add
            // throws on a duplicate key.
            _entrys.Add(key, windowSwitcher);
        }

        /// <summary>
        /// 添加一个切换实体，如果key已存在，则会将其删除，并添加新的
        /// </summary>
        /// <param name="key"></param>
        /// <param name="windowSwitcher"></param>
        public void Add(string key, WindowSwitcherObj windowSwitcher)
        {
            if (_entrys.ContainsKey(key))
            {
                _entrys.Remove(key);
            }
            _entrys.Add(key, windowSwitcher);
        }

        /// <summary>
        /// 通过自定义的key，切换窗口
        /// </summary>
        /// <param name="key"></param>
        /// <param name="i"></param>
        public void Do(string key, string i)
        {
            // The indexer throws KeyNotFoundException for an unregistered key; if the key holds a
            // WindowSwitcherObj, the cast yields null and nothing runs.
            WindowSwitcher obj = _entrys[key] as WindowSwitcher;
            
            if (obj != null)
            {
                obj(i);
            }
        }

        public void Do(string key, object obj)
        {
            // Likewise, a key registered with a WindowSwitcher gives null here and is skipped.
            WindowSwitcherObj window = _entrys[key] as WindowSwitcherObj;
            if (window != null)
            {
                window(obj);
            }
        }
    }
}
