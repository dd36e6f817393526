/*
 * Creates one shared instance of T the first time Instance is read and returns it from then on;
 * the check repeated inside the lock keeps simultaneous first reads from making two. T needs a
 * public parameterless constructor.
 */
namespace ZALRIZA
{
    //泛型单例
    public class Singleton<T> where T : class, new()
    {     
        private static T _instance;
        private static readonly object syslock=new object();

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (syslock)
                    {
                        if (_instance == null)
                        {
                            _instance = new T();
                        }
                    }
                }
                
                return _instance;
            }
        }
    }
}
