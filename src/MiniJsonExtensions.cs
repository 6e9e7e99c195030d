/*
 * Extension methods that send Hashtables and string dictionaries to MiniJSON.jsonEncode, and
 * strings to MiniJSON.jsonDecode, casting the decoded result to the collection type asked for.
 */
using System.Collections;
using System.Collections.Generic;

public static class MiniJsonExtensions {
    public static string toJson( this Hashtable obj ) {
        return MiniJSON.jsonEncode( obj );
    }
    
    public static string toJson( this Dictionary<string, string> obj ) {
        return MiniJSON.jsonEncode( obj );
    }
    
    /// <summary>
    /// The as cast yields null when the decoded top-level value is not an ArrayList, so a JSON
    /// object string returns null here.
    /// </summary>
    public static ArrayList arrayListFromJson( this string json ) {
        return MiniJSON.jsonDecode( json ) as ArrayList;
    }
    
    public static Hashtable hashtableFromJson( this string json ) {
        return MiniJSON.jsonDecode( json ) as Hashtable;
    }
}
