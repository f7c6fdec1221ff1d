namespace DRAVATRO.Library.Common
{
    /// <summary>The question types: the ids of the tblCachHoi rows.</summary>
    public class clsCachHoi
    {
        public const int MULTI_CHOICE = 1;
        public const int FILL_BLANK = 2;
        public const int MATCHING = 3;
        public const int SHORT_ANSWER = 4;
        public const int WRITTING = 5;
        public const int SORTING = 6;
    }
}
