/*
 * Wraps one colour code string.
 */
namespace Talvotec.App.Core.Model.Setting
{
    public class Color
    {
        public string ColorCode { get; set; }
    }
}
