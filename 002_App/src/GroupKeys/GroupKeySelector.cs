/*
 * Maps a group key object to a string.
 */
namespace GroupKeys
{
    public delegate string GroupKeySelector(object groupKey);
}
