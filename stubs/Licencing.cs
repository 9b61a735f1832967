// Stand-in for the licence component, which can't be had here. It gives a product code
// computed from this machine and no activation code, so every typed code is refused.
using System;
using System.Security.Cryptography;
using System.Text;

namespace WelriTec
{
    public static class Licencing
    {
        /// <summary>
        /// Eight hex characters from a hash of the machine and user names.
        /// </summary>
        public static string GetUniqueID(object context)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Environment.UserName));
                return BitConverter.ToString(hash, 0, 4).Replace("-", "");
            }
        }

        /// <summary>
        /// No activation code is known to the stand-in.
        /// </summary>
        public static string GetActivationCode(object context)
        {
            return null;
        }
    }
}
