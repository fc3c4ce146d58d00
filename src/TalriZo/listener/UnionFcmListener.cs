using UnityEngine;

namespace TalriZo.listener
{


    /// <summary>
    /// Subclasses get every status result through onTalriZo; the interface name passed to base
    /// must match the Java listener exactly.
    /// </summary>
    public  abstract class UnionFcmListener : AndroidJavaProxy
    {
        public UnionFcmListener() : base("com.m3839.union.fcm.UnionFcmListener")
        {
        }
        
      
        /// <summary>
        /// Called from Java by method name, so renaming it stops callbacks.
        /// </summary>
        public void onFcm(int code, string msg)
        {
            onTalriZo(code, msg);
        }


        public abstract void onTalriZo(int code,string msg);
       
     
    }
}
