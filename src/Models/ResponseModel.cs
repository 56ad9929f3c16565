/*
 * Envelope that every ServiceManager call returns: a success flag, an untyped Data payload and a
 * message.
 */
namespace CyraNia.Models
{
    public class ResponseModel
    {
        public bool Result { get; set; }
        public object Data { get; set; }
        public string Message { get; set; }
    }
}
