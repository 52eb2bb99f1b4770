/*
 * Wraps a string-to-object dictionary so parameters can be added in chained calls and then
 * returned by Build.
 */
using System.Collections.Generic;

public class AnalyticsParameterBuilder
{
    private Dictionary<string, object> dictionary;

    /// <summary>
    /// A dictionary passed in is used as is, not copied, so Add also changes the caller's instance.
    /// </summary>
    public AnalyticsParameterBuilder(Dictionary<string, object> dictionary = null )
    {
        if(dictionary != null)
            this.dictionary = dictionary;
        else
            this.dictionary = new Dictionary<string,object>();
    }

    public AnalyticsParameterBuilder() : this(null)
    {
    }

    public AnalyticsParameterBuilder Add(string key, object value)
    {
        // Dictionary.Add throws on a duplicate key, so each key may be added only once.
        dictionary.Add(key, value);

        return this;
    }

    public Dictionary<string, object> Build()
    {
        return dictionary;
    }
}
