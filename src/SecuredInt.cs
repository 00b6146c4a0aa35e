/*
 * Holds an int XOR-masked with a random key, and Data unmasks it on read. Each write draws a new
 * key, unless fixed-key mode is on and a nonzero key already exists.
 */
using UnityEngine;
using System;

public struct SecuredInt
{
	private int _data;
	private int _key;
	private bool _fixedKey;

	public SecuredInt(bool useFixedKey = false)
	{
		_data = 0;
		_key = 0;
		_fixedKey = useFixedKey;
	}

	public int Data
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
