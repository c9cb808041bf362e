/*
 * A key-value payload for Notify callbacks. Push overwrites a key and returns the same instance
 * for chaining, and the getters give null, an empty string or zero for absent keys.
 */
using System.Collections.Generic;

public class NotifyData {
    
	private Dictionary<string, object> dataDic = new Dictionary<string, object>();

	public NotifyData() {}

	public NotifyData(Dictionary<string, object> _dataDic) 
	{
		dataDic = _dataDic;
	}

	public NotifyData Push (string key, object value) {
		dataDic[key] = value;
		return this;
	}

	public object GetData(string key)
	{
        if (dataDic.ContainsKey(key)) {
			return dataDic[key];
		} else {
			return null;
		}
	}

    public string GetStringData(string key)
    {
        var data = GetData(key);
        if (data == null)
        {
            return System.String.Empty;
        }
        return data.ToString();
    }

    public int GetIntData(string key)
    {
        var data = GetData(key);
        if (data == null)
        {
            return 0;
        }
        // The stored value must be a boxed int exactly; a float or long throws
        // InvalidCastException, and the float getter throws the same way for non-floats.
        return (int)data;
    }

    public float GetFloatData(string key)
    {
        var data = GetData(key);
        if (data == null)
        {
            return 0;
        }
        return (float)data;
    }
}
