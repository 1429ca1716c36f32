/*
 * Reads a protobuf map entry, returning defaultValue when the map or key is null or the key is
 * absent.
 */
using Google.Protobuf.Collections;

/// <summary>
/// protobuf 字典取值
/// </summary>
public static class MapFieldConvert
{
    public static V objectValue<K, V>(this MapField<K, V> map, K key, V defaultValue = default(V))
    {
        V value;
        if (map == null || key == null || !map.TryGetValue(key, out value))
        {
            return defaultValue;
        }
        return value;
    }
}
