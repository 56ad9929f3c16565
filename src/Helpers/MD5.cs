using System.Text;

namespace CyraNia.Helpers
{
    public static class MD5
    {
        /// <summary>
        /// Lowercase hex MD5 of the UTF-8 text; null counts as empty.
        /// </summary>
        public static string GetMd5String(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                var builder = new StringBuilder();
                foreach (var b in hash)
                    builder.Append(b.ToString("x2"));
                return builder.ToString();
            }
        }
    }
}
