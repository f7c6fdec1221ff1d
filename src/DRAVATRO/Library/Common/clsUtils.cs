namespace DRAVATRO.Library.Common
{
    public class clsUtils
    {
        /// <summary>The number in the text, or 0.</summary>
        public static int IntValue(string value)
        {
            int result;
            return int.TryParse(value, out result) ? result : 0;
        }
    }
}
