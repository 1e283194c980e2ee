/*
 * Declares an internal class named EsSocketStruct that has no members.
 */
namespace BelbeTra
{
    class EsSocketStruct
    {
    }
}
