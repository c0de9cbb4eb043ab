/*
 * Two recipient kinds: tdAgent as 0 and tdDeclarant as 1.
 */
namespace eCDFCompta
{
    internal enum TypeDestinataire
    {
        tdAgent = 0,
        tdDeclarant = 1,
    }
}
