/*
 * Lists two BOD modes; with no explicit values, they are 0 and 1.
 */
namespace Common.Services
{
    public enum BodMode
    {
        bod_load,
        bod_excel
    }
}
