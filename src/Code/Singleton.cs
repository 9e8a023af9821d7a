/*
 * Gives one lazily created instance of T for each closed generic type, built through T's
 * non-public parameterless constructor. The getter reads the volatile field without a lock and
 * only calls CreateInstance while it is still null. CreateInstance then locks and checks again, so
 * two racing first calls create only one instance.
 */
using System;
using System.Windows.Controls;

namespace ExcelAddIn1.Code
{
    public class Singleton<T> where T : class
    {
        private static object _syncobj = new object();
        private static volatile T _instance = null;
        public static T Instance
        {
            get
            {
                //既に生成されていたらそれを返す
                if (_instance == null)
                {
                    CreateInstance();
                }
                return _instance;
            }
        }
        private static void CreateInstance()
        {
            lock (_syncobj)
            {
                if (_instance == null)
                {
                    //型からクラス名を取り出す
                    Type t = typeof(T);

                    //すでにpublicなコンストラクタがあると例外発生。
                    System.Reflection.ConstructorInfo[] ctors = t.GetConstructors();
                    // Any public constructor makes the first access fail with
                    // InvalidOperationException, so T may expose only non-public constructors.
                    if (ctors.Length > 0)
                    {
                        throw new InvalidOperationException(String.Format(
                            "{0} has at least one accesible ctor making it impossible to enforce singleton behaviour", t.Name));
                    }

                    //privateなコンストラクタを呼び出す
                    _instance = (T)Activator.CreateInstance(t, true);

                }
            }
        }
    }
}
