#region Using Directives

using System;
using System.Collections;
using System.Text;


#endregion

/// <summary>Represents one message-sent from gamebots.<p></summary>
/// <seealso cref="UTMessage"></seealso>
public class UTAttribute
{

    /// <summary>Contructs a message with the specified type and data values.<p>
    /// </summary>
    public UTAttribute(System.String type, System.Collections.ArrayList values)
    {
        // The list is stored by reference and not copied.
        this.type = type;
        this.values = values;
    }
	
	/// <summary>
	/// Get the type of this attribute.
	/// </summary>
	/// <value> String AttribType </value>
	public string AttribType
	{
		get
		{
			return type;
		}
	}
	
    /// <summary>NOTE: Application specific data is unstructured, so this
    /// method returns a vector of uninterpreted strings.
    /// </summary>
    /// <returns> The values of the attribute. </returns>
    public System.Collections.ArrayList Values()
    {
        return values;
    }
	
    /// <summary>
    /// Returns the value in the attribute at position i.
    /// </summary>
	/// <returns> The value, or null if there is none.
    /// </returns>
    public virtual System.Object getValue(int i)
    {
        System.Object value;
        try
        {
            // A value is a string, or a UTAttribute for a nested braced group; only an
            // out-of-range index yields null.
            value = values[i];
        }
        catch (System.ArgumentOutOfRangeException)
        {
            value = null;
        }
        return value;
    }
	
    /// <summary>
    /// Used to see if the attributes type is this type.
    /// </summary>
    /// <param name="otherType"> The type to check. </param>
    /// <returns>True if this type.</returns>
    public virtual bool equals(System.String otherType)
    {
        // Compared case-insensitively; a null otherType throws.
        return (type.ToUpper().Equals(otherType.ToUpper()));
    }
	
    /// <summary>Convert to string.<p>
    /// </summary>
    public override System.String ToString()
    {
        System.String text = "{ " + type + " ";
        for (int i = 0; i < values.Count; i++)
            text += values[i] + " ";
        text += "}";
        return text;
    }


	#region UTAttribute Constructors

	/// <summary>Contructs a message from the unformatted raw gamebots feedback.<p>
	/// </summary>
	public UTAttribute(System.String msg)
	{
		values = new System.Collections.ArrayList(10);
		System.Int32 firstOBrace = msg.IndexOf("{");
		// A message with no brace is a flat "TYPE v1 v2..." line, split on single spaces, so
		// double spaces yield empty values.
		if (firstOBrace == - 1)
		{
			System.String[] pieces = msg.Split(' ');
			type = pieces[0];
			if (type.ToUpper().Equals("string".ToUpper()))
			{
				System.String text = "";
				for (int i = 1; i < pieces.Length; i++)
					text += pieces[i] + " ";
				values.Add(text);
			}
			else if (type.ToUpper().Equals("location".ToUpper()))
			{
				if (pieces.Length == 2)
				{
					// The separator set is backslash and comma, so "1,2,3" yields three values.
					System.String[] intPieces = pieces[1].Split("\\,".ToCharArray());
					for (int i = 0; i < intPieces.Length; i++)
						values.Add(intPieces[i]);
				}
			}
			else if (type.ToUpper().Equals("rotation".ToUpper()))
			{
				if (pieces.Length == 4)
				{
					// With 4 pieces, as in "Rotation 1, 2, 3", the type word is skipped and the
					// comma after each component is removed.
					for (int i = 1; i < pieces.Length; i++)
					{
						pieces[i] = pieces[i].Replace(",", "");
						values.Add(pieces[i]);
					}
				}
				else
				{
					System.String[] intPieces = pieces[1].Split("\\,".ToCharArray());
					for (int i = 0; i < intPieces.Length; i++)
						values.Add(intPieces[i]);
				}
			}
			else
			{
				for (int i = 1; i < pieces.Length; i++)
					values.Add(pieces[i]);
			}
		}
		else
		{
			System.Int32 eos = msg.Length;
			System.Int32 nlev = 0;
			type = msg.Substring(0, firstOBrace);
			type = type.Trim();
			firstOBrace++;
			// nlev counts nested open braces, so only a brace that closes at depth zero ends a
			// child.
			for (System.Int32 pos = firstOBrace; pos < eos; pos++)
			{
				System.Char c = msg[pos];
				if (c == '{')
					nlev++;
				else if (c == '}')
				{
					if (nlev == 0)
					{
						// Each top-level braced group becomes a child attribute parsed
						// recursively; "A {B 1} {C 2}" gives children B and C.
						UTAttribute newMsg = new UTAttribute(msg.Substring(firstOBrace, pos - firstOBrace));
						values.Add(newMsg);
						// The search jumps to the next open brace, so text between groups is
						// ignored. pos stays on that brace, so the loop's step lands on the
						// group's first character.
						pos = msg.IndexOf("{", pos);
						if (pos == - 1)
							firstOBrace = pos = eos;
						else
							firstOBrace = pos + 1;
					}
					else
						nlev--;
				}
			}
			// An unclosed final group leaves firstOBrace short of the end and throws here.
			if (firstOBrace != eos)
				throw new System.ArgumentException("UTAttribute: parenthesis mismatch");
		}
	}

	#endregion


	#region Private / Protected Instance Variables

    internal System.String type;
    internal System.Collections.ArrayList values;

	#endregion

}
