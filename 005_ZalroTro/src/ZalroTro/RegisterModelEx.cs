/*
 * Request data with all fields Required; Required on the int NodeCount always passes, since an int
 * is never null.
 */
using System.ComponentModel.DataAnnotations;

namespace ZalroTro
{
    public class RegisterModelEx
    {
        [Required]
        public string Email { get; set; }
        [Required]
        public string Key { get; set; }
        [Required]
        public string Mac { get; set; }
        [Required]
        public string Host { get; set; }
        [Required]
        public string Ip { get; set; }
        [Required]
        public int NodeCount { get; set; }
    }
}
