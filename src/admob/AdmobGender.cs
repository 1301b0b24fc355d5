/*
 * Two integer gender codes, 1 and 2, kept as static readonly fields.
 */
namespace admob
{
    public class AdmobGender
    {
        public static readonly int MALE = 1;
        public static readonly int FEMAIL = 2;
    }
}
