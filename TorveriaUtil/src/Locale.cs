/*
 * Declares sixteen language_region locale identifiers, from en_gb (value 0, the default) through
 * th_th.
 */
namespace Torveria.Util
{
    public enum Locale
    {
        en_gb,
        fr_fr,
        id_id,
        it_it,
        pt_pt,
        pt_br,
        es_es,
        es_mx,
        de_de,
        pl_pl,
        ru_ru,
        ja_jp,
        zh_cn,
        zh_tw,
        ko_kr,
        th_th
    }
}
