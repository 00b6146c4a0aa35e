/*
 * Holds a long XOR-masked with a random key, and Data unmasks it on read. The key is drawn from
 * the int range and widened to long. Each write draws a new key, unless fixed-key mode is on and a
 * key is already set.
 */
using UnityEngine;
using System;

public struct SecuredLong
{
    private long _data;
    private long _key;
    private bool _fixedKey;

    public SecuredLong(bool useFixedKey = false)
    {
        _data = 0;
        _key = 0;
        _fixedKey = useFixedKey;
    }

    public long Data
    {
        get
        {
            return _data ^ _key;
        }
        set
        {
            if (!_fixedKey || _key == 0)
            {
                _key = UnityEngine.Random.Range(0, int.MaxValue);
            }
            _data = value ^ _key;
        }
    }
}
