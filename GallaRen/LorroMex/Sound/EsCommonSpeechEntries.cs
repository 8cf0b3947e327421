/*
 * Identifiers for shared speech entries; the values are implicit and sequential, so inserting a
 * member renumbers every member after it.
 */
namespace LorroMex.Sound
{
    public enum EsCommonSpeechEntries { RichtigEndergebnis, FalschEndergebnis, RichtigZwischenergebnis, FalschZwischenergebnis, PersoenlicheBestleistung, NeuerHighscore, RichtigEndergebnisKeineGlanzleistung, SchwierigkeitsgradHoch, SchwierigkeitsgradRunter, Tagesbestleistung, Wochenbestleistung, Monatsbestleistung, GuterStart, FalschesTier, Incorrect }
}
