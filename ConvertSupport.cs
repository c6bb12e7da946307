using System;

namespace bravoRix
{
    /// <summary>
    /// Splits an LCID into its language identifiers and joins them again. The low 10 bits are the
    /// primary identifier and the next 6 bits the sub identifier; the sort bits are dropped, the
    /// same split CfgLanguages.GetBestResource makes.
    /// </summary>
    public static class ConvertSupport
    {
        public static void LcidToLanguageIdentifiers(int lcid, ref ushort primaryLanguageIdentifier, ref ushort subLanguageIdentifier)
        {
            primaryLanguageIdentifier = (ushort)(lcid & 0x03FF);
            subLanguageIdentifier = (ushort)((lcid >> 10) & 0x003F);
        }

        public static void LanguageIdentifiersToLcid(ushort primaryLanguageIdentifier, ushort subLanguageIdentifier, ref int lcid)
        {
            lcid = ((subLanguageIdentifier & 0x003F) << 10) | (primaryLanguageIdentifier & 0x03FF);
        }
    }
}
