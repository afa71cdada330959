/*
 * Wraps one SaveManager key with a default; the getter loads it on first read and caches it, and
 * each set writes through.
 */
using UnityEngine;


public class PersistentVariable<T> {

    bool _init;
    T _value;
    string _key;
    T _defaultValue;

    public PersistentVariable(string playerPrefKey, T defaultValue)
    {
        _init = false;
        _key = playerPrefKey;
        _defaultValue = defaultValue;
    }

    public T Value
    {
        get
        {
            if (!_init)
            {
                _value = SaveManager.Instance.Get<T>(_key, _defaultValue);
                _init = true;
            }
            return _value;
        }
        set
        {
            // Writes immediately to SaveManager under the same key.
            _value = value;
            SaveManager.Instance.Set<T>(_key,_value);
        }
    }
}
