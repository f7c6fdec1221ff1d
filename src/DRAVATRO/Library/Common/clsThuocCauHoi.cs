namespace DRAVATRO.Library.Common
{
    /// <summary>What a question belongs to (IDCauHoiCha): a positive id is its reading passage.</summary>
    public class clsThuocCauHoi
    {
        /// <summary>The question is itself a reading passage.</summary>
        public const int BAI_DOC = -1;
        /// <summary>The question stands alone.</summary>
        public const int DOC_LAP = 0;
    }
}
