/*
 * Declares two values, Boy and Girl, with Boy first.
 */
namespace Velnotia
{
    public enum Sex
    {
        Boy,
        Girl
    }
}
