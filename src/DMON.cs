using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;

/// <summary>
/// A simple JSON-lite data format. Used primarily to create replayable tutorials. Can be used similarly to JSON, but much more
/// concise. DMON supports variable stacking allowing you to have multiple internal values. The example below has the "idle" action
/// repeat 10 times instead of the standard DMON convention of 1. There are 4 general types in DMON. Variables, Values, Tables, and Arrays.
/// 
/// Example:
/// 
/// actionGroup = {
/// 	idle = ("anim" : "idle_peek", "time" : 1.2f),
///		*repeat = 10
/// }
/// 
/// Will output a table as follows:
/// 
/// actionGroup : Table
/// ----- idle : Table
/// ----------- anim : String : "idle_peek"
/// ----------- time : Float : 1.2f
/// repeat : Int = 10
/// 
/// </summary>
class DMON {
	/// <summary>
	/// Searched in order, and the first folder holding the file wins. Paths are joined with the
	/// platform's separator.
	/// </summary>
	public static string[] includePaths = new string[0];
    Dictionary<string, object> vars = new Dictionary<string, object>();
    /// <summary>
    /// True only after a table or include value, which lets the next '{' line continue that value.
    /// </summary>
    bool lastParsedIsStackable = false;

    public DMON() { }

    static IEnumerable<string> ReadStringLines(string lines) {
        using (StringReader reader = new StringReader(lines)) {
            string line;
            while ((line = reader.ReadLine()) != null) {
                yield return line;
            }
        }
    }

    /// <summary>
    /// Checks run as separate ifs on the first character. Later matches overwrite ret, and text
    /// matching none returns null. val must not be empty.
    /// </summary>
    object ParseDMONValue(string val) {
        object ret = null;
        lastParsedIsStackable = false;

        // If the first words is include, look for a file with that name in the includes.
        if (val.ToLower().StartsWith("include ")) {
            int space = val.IndexOf(" ");
            string s = val.Substring(space + 1, val.Length - space - 1);
            foreach (string path in includePaths) {
                if (File.Exists(Path.Combine(path, s))) {
                    lastParsedIsStackable = true;
                    return new DMON().Parse(File.ReadAllText(Path.Combine(path, s)));
                }
            }
            throw new Exception("Could not find include file " + s + ". Are your include paths correct?");
        }

        // If the first character is a (, then we need to parse a table
        if (val[0] == '(') {
            val = val.Substring(1, val.Length - 2);
            // Entries split on ',' and ':', so values inside a table cannot contain either, and
            // each entry needs a ':'.
            string[] splt = val.Split(',');
            DMONTable<object> table = new DMONTable<object>();
            foreach (string ss in splt) {
                string[] tableVal = ss.Split(':');

                string key = tableVal[0].Trim();
                object newVal = ParseDMONValue(tableVal[1].Trim());
                table[key] = newVal;
            }
            lastParsedIsStackable = true;
            return table;
        }
        // Parse string
        if (val[0] == '\"') {
            int firstQuote = val.IndexOf("\"");
            int lastQuote = val.LastIndexOf("\"");

            if (lastQuote == -1)
                throw new Exception("Cannot parse string, missing end quote.");

            firstQuote++;
            string newVal = val.Substring(firstQuote, lastQuote - firstQuote);
            ret = newVal;
        }
        // Parse char
        if (val[0] == '\'') {
            int firstQuote = val.IndexOf("\'");
            int lastQuote = val.LastIndexOf("\'");

            if (lastQuote == -1)
                throw new Exception("Cannot parse char, missing end quote.");

            firstQuote++;
            string newVal = val.Substring(firstQuote, lastQuote - firstQuote);
            // Only the first character inside the quotes is kept: 'ab' gives 'a'.
            ret = newVal[0];
        }
        // Parse number
        if (char.IsNumber(val[0]) || (val[0] == '-' && char.IsNumber(val[1]))) {
            // float if there is a period
            if (val.Contains('.')) {
                // The period is the decimal point whatever the machine's culture.
                ret = float.Parse(val, CultureInfo.InvariantCulture);
            }
            else if (val[0] == '-') {
                ret = int.Parse(val, CultureInfo.InvariantCulture);
            }
            else {
                // uint if number is too big to be an int
                ret = ulong.Parse(val);
                // Values up to int.MaxValue (2147483647) come back as int; 2147483648 and larger
                // stay ulong.
                if ((ulong)ret <= int.MaxValue) {
                    ret = int.Parse(val);
                }
            }
        }
        // Parse array
        if (val[0] == '[') {
            List<object> array = new List<object>();

            // remove first
            val = val.Substring(1, val.Length - 2);
            string[] vals = val.Split(',');

            for (int i = 0; i < vals.Length; i++) {
                vals[i] = vals[i].TrimStart();
            }
            for (int i = 0; i < vals.Length; i++) {
                object arrVal = ParseDMONValue(vals[i]);
                array.Add(arrVal);

            }
            ret = array.ToArray();
        }
        // Parse bool
        if (val[0] == 'f' || val[0] == 'F' || val[0] == 'T' || val[0] == 't') {
            // Only true or false, in any case, becomes a bool. Other words starting with t or f
            // return null.
            if (val.ToLower() == "true" || val.ToLower() == "false") {
                ret = bool.Parse(val);
            }
        }
        return ret;
    }

    /// <summary>
    /// Converts DMON into usable table which mirrors structure of the original string.
    /// </summary>
    /// <param name="parseMe">The string to parse.</param>
    /// <returns>Table of data from string.</returns>
    public DMONTable<object> Parse(string parseMe) {
        DMONTable<object> rootTable = new DMONTable<object>();
        List<DMONTable<object>> tableStack = new List<DMONTable<object>>();
        bool lastWasValue = false;
        int unknownKeys = 0;
        foreach (string line in ReadStringLines(parseMe)) {
            string[] splt = line.TrimStart().Split(' ');
            if (splt[0] == "") continue;

            // Skip comments
            if (splt[0][0] == '/' && splt[0][1] == '/')
                continue;

            // Is end of a stack
            if (splt[0] == "}") {
                if (tableStack.Count > 0) {
                    if (tableStack.Count > 1) {
                        tableStack[tableStack.Count - 2][tableStack[tableStack.Count - 1].name] = tableStack[tableStack.Count - 1];
                        tableStack.RemoveAt(tableStack.Count - 1);
                    }
                    else {
                        rootTable[tableStack[0].name] = tableStack[0];
                        tableStack.RemoveAt(0);
                    }
                }
                else {
                    throw new Exception("TableStackException : Missing table to encapsulate previous!");
                }
                lastWasValue = false;
            }
            if (splt.Length < 2) continue;

            // Weaving it back together
            if (splt.Length > 3) {
                string comb = splt[2];
                for (int i = 3; i < splt.Length; i++) comb += " " + splt[i];
                splt[2] = comb;
            }
            // Is a table
            if (splt[1] == "{") {
                string name = splt[0];
                // Name table unknown
                if (name == "?") {
                    name = "nullkey_" + unknownKeys;
                    unknownKeys++;
                }
                
                DMONTable<object> newTable;
                if (lastWasValue) {
                    // The block continues the table or include just stored under its name.
                    newTable = (tableStack.Count > 0 ? tableStack[tableStack.Count - 1] : rootTable)[name];
                    newTable.name = name;
                }
                else {
                    newTable = new DMONTable<object>();
                    newTable.name = name;
                }
                tableStack.Add(newTable);
                lastWasValue = false;
            }

            // Is a value or array
            if (splt[1] == "=") {
                // A '*' key goes into vars with the star removed and never into the returned
                // table.
                bool isVar = splt[0].StartsWith("*");
                object val = ParseDMONValue(splt[2]);
                lastWasValue = lastParsedIsStackable;

                // If in a table, set var in table
                // If not in a table, set var in the root table
                if (!isVar) {
                    if (tableStack.Count > 0)
                        tableStack[tableStack.Count - 1][splt[0]] = val;
                    else
                        rootTable[splt[0]] = val;
                }
                else {
                    vars[splt[0].Remove(0, 1)] = val;
                }
            }
        }

        return rootTable;
    }
}

/// <summary>
/// Table of DMON.
/// </summary>
/// <typeparam name="T">Type of table</typeparam>
public class DMONTable<T> where T : class {
    /// <summary>
    /// A node is either a leaf holding value (isValue) or a branch holding properties. The indexer
    /// returns null on a leaf.
    /// </summary>
    public bool isValue;
    private T value;
    public string name = string.Empty;
    Dictionary<object, DMONTable<T>> properties = new Dictionary<object, DMONTable<T>>();

    /// <summary>
    /// Converts table into given object
    /// </summary>
    /// <param name="C">Object to change</param>
    public void ToClass(object C) {
        Type type = C.GetType();
        var props = type.GetProperties();
        var fields = type.GetFields();

        foreach (var p in props) {
            if (properties.ContainsKey(p.Name)) {
                p.SetValue(C, Convert.ChangeType(properties[p.Name].value, p.PropertyType), null);
            }
        }

        foreach (var p in fields) {
            if (properties.ContainsKey(p.Name)) {
                p.SetValue(C, Convert.ChangeType(properties[p.Name].value, p.FieldType));
            }
        }
    }

    /// <summary>
    /// Fills the table from the given object's properties and fields.
    /// </summary>
    /// <param name="C">Object to read from</param>
    public void FromClass(object C) {
        Type type = C.GetType();
        var props = type.GetProperties();
        var fields = type.GetFields();

        foreach (var p in props) {
            properties[p.Name] = new DMONTable<T>() { isValue = true, value = (T)p.GetValue(C, null) };
        }

        foreach (var p in fields) {
            properties[p.Name] = new DMONTable<T>() { isValue = true, value = (T)p.GetValue(C) };
        }
    }

    // Implict Converters
    public static implicit operator DMONTable<T>(T val) {
        if (val is DMONTable<T>) {
            return (DMONTable<T>)(object)val;
        }
        return new DMONTable<T>() { isValue = true, value = val };
    }

    public static implicit operator T(DMONTable<T> table) {
        if (table.isValue) {
            return table.value;
        }
        return (T)(object)table;
    }

    /// <summary>
    /// Returns amount of properties table has.
    /// </summary>
    public int Count {
        get {
            return properties.Count;
        }
    }

    /// <summary>
    /// Gets the value of the table if the table is stacked variable.
    /// </summary>
    /// <returns></returns>
    public T ExtractValue() {
        if (isValue) {
            return value;
        }
        return null;
    }

    /// <summary>
    /// Gets the specified object.
    /// </summary>
    /// <param name="property">Property to set/get.</param>
    public DMONTable<T> this[object property] {
        // Looks up the exact key first, then treats an int as a position in Dictionary enumeration
        // order. Otherwise a new empty entry is added, so reading a missing key raises Count.
        get {
            if (isValue) return null;
            if (properties.ContainsKey(property)) {
                return properties[property];
            }

            if (property is int) {
                int i = (int)property;
                if (properties.Count > i) {
                    return properties.ElementAt(i).Value;
                }
                else {
                    throw new Exception("Index out of range");
                }
            }

            var temp = new DMONTable<T>();
            properties.Add(property, temp);
            return temp;
        }
        set {

            if (!properties.ContainsKey(property))
                properties.Add(property, value);
            else
                properties[property] = value;
        }
    }
}
