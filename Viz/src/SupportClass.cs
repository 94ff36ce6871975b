#region Using Directives



#endregion

using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

public class SupportClass
{
    /// <summary>
    /// Creates a rectangle from the coordinates of two opposite corners.
    /// </summary>
    /// <param name="x1">X coordinate of the first corner</param>
    /// <param name="y1">Y coordinate of the first corner</param>
    /// <param name="x2">X coordinate of the second corner</param>
    /// <param name="y2">Y coordinate of the second corner</param>
    /// <returns>The rectangle created</returns>
    public static System.Drawing.Rectangle CreateRectangle(int x1, int y1, int x2, int y2)
    {
        // The second corner is exclusive, so (2,3,10,7) gives a 8x4 rectangle at (2,3); if x2 < x1
        // the width is negative.
        System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(x1, y1, x2 - x1, y2 - y1);
        return rectangle;
    }

    /// <summary>
    /// Puts a new value under the given key and returns the value it replaced.
    /// </summary>
    /// <param name="collection">The dictionary to modify</param>
    /// <param name="key">The key of the element</param>
    /// <param name="newValue">The new value to store</param>
    /// <returns>The previous value stored under the key</returns>
    public static System.Object PutElement(System.Collections.IDictionary collection, System.Object key, System.Object newValue)
    {
        // On a Hashtable a missing key reads as null, so null is returned both for an absent key
        // and for a stored null.
        System.Object element = collection[key];
        collection[key] = newValue;
        return element;
    }

    /// <summary>
    /// Creates a list collection from the given collection, keeping the order of a stack.
    /// </summary>
    /// <param name="collection">The source collection</param>
    /// <returns>The new list collection</returns>
    public static SupportClass.ListCollectionSupport CreateCollection(System.Collections.ICollection collection)
    {
        SupportClass.ListCollectionSupport result = new SupportClass.ListCollectionSupport(collection);
        // Copying a Stack lists items from the top down; reversing puts the bottom first, the
        // order in which they were pushed.
        if (collection is System.Collections.Stack)
            result.Reverse();
        return result;
    }

    /// <summary>
    /// This class takes one string that is passed to the constructor,
    /// and divides that string into sub strings by the appearance of 
    /// any of the characters of the delimiters string.
    /// </summary>
    public class Tokenizer
    {
        /// <summary>
        /// Returns the number of elements not tokenized in the string.
        /// </summary>
        public int Count
        {
            get
            {
                return elements.Count;
            }
        }
		
        /// <summary>
        /// Determines if there are more elements to tokenize in the string.
        /// </summary>
        /// <returns>True or false, depending if there are more tokens.</returns>
        public bool HasMoreTokens()
        {
            return elements.Count > 0;
        }
		
        /// <summary>
        /// Returns the next token from the string where the string was
        /// constructed.
        /// </summary>
        /// <returns>A string that represents the token.</returns>
        public System.String NextToken()
        {
            // Once the whole string is consumed this throws a bare Exception, so callers must
            // check HasMoreTokens first.
            if (source == "")
                throw new System.Exception();
            else
            {
                // The elements are rebuilt from the remaining source on each call, so a delimiter
                // change takes effect on the next token.
                elements = new System.Collections.ArrayList();
                elements.AddRange(source.Split(delimiters.ToCharArray()));
                RemoveEmptyStrings();
            }
            System.String result = ((System.String) elements[0]);
            elements.RemoveAt(0);
            // The first occurrence of the token text is removed, which may sit inside an earlier
            // delimiter-free stretch; for "ab a" taking "ab" removes index 0.
            source = source.Remove(source.IndexOf(result), (result).Length);
            // Leading delimiters are stripped so that the next IndexOf lands on the next token.
            source = source.TrimStart(delimiters.ToCharArray());
            return result;
        }
        
        
        /// <summary>
        /// Returns the next token of the string using a delimiter string.
        /// </summary>
        /// <param name="delimiters">A string that contains the delimiters to use.</param>
        /// <returns>A string that represents the token.</returns>
        public System.String NextToken(System.String delimiters)
        {
            this.delimiters = delimiters;
            return NextToken();
        }
        
        /// <summary>
        /// Constructor that takes the string to tokenize.
        /// </summary>
        /// <param name="source">the string to tokenize.</param>
        public Tokenizer(System.String source)
        {
            elements = new System.Collections.ArrayList();
            // The default delimiters are space, tab, newline and carriage return, set in the field
            // initializer, which runs before this body.
            elements.AddRange(source.Split(delimiters.ToCharArray()));
            RemoveEmptyStrings();
            this.source = source;
        }
        
        /// <summary>
        /// Constructor that takes the string to tokenize and a string containing the delimiters.
        /// </summary>
        /// <param name="source">the string to tokenize.</param>
        /// <param name="delimiters">A string containing the delimiters.</param>
        public Tokenizer(System.String source, System.String delimiters)
        {
            elements = new System.Collections.ArrayList();
            this.delimiters = delimiters;
            elements.AddRange(source.Split(this.delimiters.ToCharArray()));
            RemoveEmptyStrings();
            this.source = source;
        }
        
        /// <summary>
        /// Removes all the empty strings from the synamic string array.
        /// </summary>
        private void  RemoveEmptyStrings()
        {
            // Stepping index back after RemoveAt keeps the element that shifted into this slot
            // from being skipped.
            for (int index = 0; index < elements.Count; index++)
                if ((System.String) elements[index] == "")
                {
                    elements.RemoveAt(index);
                    index--;
                }
        }
        
        //Declares the array of elements given.
        private System.Collections.ArrayList elements;
        private System.String source;
        /// <summary>
        /// The one-argument NextToken overwrites this, so later calls keep using the new
        /// delimiters.
        /// </summary>
        private System.String delimiters = " \t\n\r";
    }
    
    /// <summary>
    /// A Graphics manager to wrap the System.Drawing.Graphics class and complement it.
    /// </summary>
    public class GraphicsManager
    {
        /// <summary>
        /// Grapics hash table to manage the different graphics that are used in the game.
        /// </summary>
        public static GraphicsHashTable manager = new GraphicsHashTable();
		
        /// <summary>
        /// Creates a new instantiation of the graphics.
        /// </summary>
        /// <param name="oldGraphics">A graphics object already created.</param>
        /// <returns>The graphics created using the old path.</returns>
        public static System.Drawing.Graphics CreateGraphics(System.Drawing.Graphics oldGraphics)
        {
            // The HDC is released before FromHdc uses it, so the new Graphics wraps a handle that
            // the old one no longer holds.
            IntPtr hWnd = oldGraphics.GetHdc();
            oldGraphics.ReleaseHdc(hWnd);
            return System.Drawing.Graphics.FromHdc(hWnd);
        }
        
        /// <summary>
        /// Useful method for writing ellipses.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="array"></param>
        public static void  Bezier(System.Drawing.Graphics graphics, int[] array)
        {
            System.Drawing.Pen pen = SupportClass.GraphicsManager.manager.GetPen(graphics);
            // The array must hold at least 8 values: the start point, two control points and the
            // end point, as x,y pairs.
            graphics.DrawBezier(pen, System.Convert.ToSingle(array[0]), System.Convert.ToSingle(array[1]), System.Convert.ToSingle(array[2]), System.Convert.ToSingle(array[3]), System.Convert.ToSingle(array[4]), System.Convert.ToSingle(array[5]), System.Convert.ToSingle(array[6]), System.Convert.ToSingle(array[7]));
        }
        
        /// <summary>
        /// Useful method for texts sizes.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="graphicsFont"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public static System.Drawing.Point GetTextSize(System.Drawing.Graphics graphics, System.Drawing.Font graphicsFont, System.String text)
        {
            System.Drawing.SizeF textSize = graphics.MeasureString(text, graphicsFont);
            // The measured width and height are truncated, not rounded, so 12.9 becomes 12.
            return new Point((int)textSize.Width, (int)textSize.Height);
        }
        
        /// <summary>
        /// Useful method for texts sizes.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="graphicsFont"></param>
        /// <param name="text"></param>
        /// <param name="width"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public static System.Drawing.Point GetTextSize(System.Drawing.Graphics graphics, System.Drawing.Font graphicsFont, System.String text, int width, System.Drawing.StringFormat format)
        {
            // The text wraps at width, so Height grows with the number of wrapped lines.
            System.Drawing.SizeF textSize = graphics.MeasureString(text, graphicsFont, width, format);
            return new Point((int)textSize.Width, (int)textSize.Height);
        }
		
		
        /// <summary>
        /// This class encapsulates the Graphics class properties in a single class.
        /// </summary>
        public class GraphicsHashTable:System.Collections.Hashtable
        {
            //Class that represents the Graphics' properties.
            private class GraphicsProperties
            {
                public System.Drawing.Color TextBackgroundColor = System.Drawing.Color.Black;
                public System.Drawing.Color color = System.Drawing.Color.Black;
                public System.Drawing.Color BackColor = System.Drawing.Color.White;
                public System.Drawing.Color TextColor = System.Drawing.Color.Black;
                /// <summary>
                /// Each entry owns its own brush and pen, so SetColor can change their colors
                /// without touching shared system objects.
                /// </summary>
                public System.Drawing.SolidBrush GraphicBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
                public System.Drawing.Pen GraphicPen = new System.Drawing.Pen(System.Drawing.Color.Black);
                public System.Drawing.Font GraphicFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (System.Byte) 0);
            }
            
            /// <summary>
            /// Gets the System.Drawing.Graphics object that doesn't match with the other objects
            /// in the properties.
            /// </summary>
            /// <param name="control"></param>
            /// <returns></returns>
            public System.Drawing.Graphics GetGraphics(System.Windows.Forms.Control control)
            {
                System.Drawing.Graphics graphics;
                GraphicsProperties properties;
                // A hidden control yields null instead of a Graphics, so callers must check the
                // result.
                if (control.Visible)
                {
                    // CreateGraphics returns a new object on every call, so the lookup below never
                    // finds an earlier entry, and each call adds one.
                    graphics = control.CreateGraphics();
                    if (this[graphics] == null)
                    {
                        properties = new GraphicsProperties();
                        properties.GraphicPen.Color = properties.GraphicBrush.Color = properties.color = control.ForeColor;
                        properties.BackColor = control.BackColor;
                        properties.TextColor = control.ForeColor;
                        properties.GraphicFont = control.Font;
                        this.Add(graphics, properties);
                    }
                }
                else
                {
                    graphics = null;
                }
                return graphics;
            }
            
            /// <summary>
            /// Sets the background color of a graphics object.
            /// </summary>
            /// <param name="graphic"></param>
            /// <param name="color"></param>
            public void SetBackColor(System.Drawing.Graphics graphic, System.Drawing.Color color)
            {
                // Every Set method creates an entry with defaults when the Graphics is not yet
                // registered, so a later Get returns the stored values.
                if (this[graphic] != null)
                {
                    ((GraphicsProperties) this[graphic]).BackColor = color;
                }
                else
                {
                    GraphicsProperties properties = new GraphicsProperties();
                    properties.BackColor = color;
                    this.Add(graphic, properties);
                }
            }
            
            /// <summary>
            /// Gets the background color of a graphics object.
            /// </summary>
            /// <param name="graphic"></param>
            /// <returns></returns>
            public System.Drawing.Color GetBackColor(System.Drawing.Graphics graphic)
            {
                if (this[graphic] == null)
                    return System.Drawing.Color.White;
                else
                    return ((GraphicsProperties) this[graphic]).BackColor;
            }
            
            /// <summary>
            /// Sets the text color of a graphics object.
            /// </summary>
            /// <param name="graphic"></param>
            /// <param name="color"></param>
            public void SetTextColor(System.Drawing.Graphics graphic, System.Drawing.Color color)
            {
                if (this[graphic] != null)
                {
                    ((GraphicsProperties) this[graphic]).TextColor = color;
                }
                else
                {
                    GraphicsProperties properties = new GraphicsProperties();
                    properties.TextColor = color;
                    this.Add(graphic, properties);
                }
            }
            
            /// <summary>
            /// Gets the text color of a graphics object.
            /// </summary>
            /// <param name="graphic"></param>
            /// <returns></returns>
            public System.Drawing.Color GetTextColor(System.Drawing.Graphics graphic)
            {
                if (this[graphic] == null)
                    return System.Drawing.Color.White;
                else
                    return ((GraphicsProperties) this[graphic]).TextColor;
            }
            
            /// <summary>
            /// Sets the brush of a graphics object.
            /// </summary>
            /// <param name="graphic"></param>
            /// <param name="brush"></param>
            public void SetBrush(System.Drawing.Graphics graphic, System.Drawing.SolidBrush brush)
            {
                if (this[graphic] != null)
                {
                    ((GraphicsProperties) this[graphic]).GraphicBrush = brush;
                }
                else
                {
                    GraphicsProperties properties = new GraphicsProperties();
                    properties.GraphicBrush = brush;
                    this.Add(graphic, properties);
                }
            }
            
            /// <summary>
            /// Gets the brush of a graphics object.
            /// </summary>
            /// <param name="graphic"></param>
            /// <returns></returns>
            public System.Drawing.SolidBrush GetBrush(System.Drawing.Graphics graphic)
            {
                if (this[graphic] == null)
                    return new System.Drawing.SolidBrush(System.Drawing.Color.Black);
                else
                    return ((GraphicsProperties) this[graphic]).GraphicBrush;
            }
            
            /// <summary>
            /// Sets the pen of a graphics object.
            /// </summary>
            /// <param name="graphic"></param>
            /// <param name="pen"></param>
            public void SetPen(System.Drawing.Graphics graphic, System.Drawing.Pen pen)
            {
                if (this[graphic] != null)
                {
                    ((GraphicsProperties) this[graphic]).GraphicPen = pen;
                }
                else
                {
                    GraphicsProperties properties = new GraphicsProperties();
                    properties.GraphicPen = pen;
                    this.Add(graphic, properties);
                }
            }
            
            /// <summary>
            /// Gets the pen of a graphics object.
            /// </summary>
            /// <param name="graphic"></param>
            /// <returns></returns>
            public System.Drawing.Pen GetPen(System.Drawing.Graphics graphic)
            {
                if (this[graphic] == null)
                    return System.Drawing.Pens.Black;
                else
                    return ((GraphicsProperties) this[graphic]).GraphicPen;
            }
            
            /// <summary>
            /// Sets the font of a graphics object.
            /// </summary>
            /// <param name="graphic"></param>
            /// <param name="font"></param>
            public void SetFont(System.Drawing.Graphics graphic, System.Drawing.Font font)
            {
                if (this[graphic] != null)
                {
                    ((GraphicsProperties) this[graphic]).GraphicFont = font;
                }
                else
                {
                    GraphicsProperties properties = new GraphicsProperties();
                    properties.GraphicFont = font;
                    this.Add(graphic, properties);
                }
            }
            
            /// <summary>
            /// Gets the font of a graphics object.
            /// </summary>
            /// <param name="graphic"></param>
            /// <returns></returns>
            public System.Drawing.Font GetFont(System.Drawing.Graphics graphic)
            {
                if (this[graphic] == null)
                    return new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (System.Byte) 0);
                else
                    return ((GraphicsProperties) this[graphic]).GraphicFont;
            }
            
            /// <summary>
            /// Sets the color of a graphics object.
            /// </summary>
            /// <param name="graphic"></param>
            /// <param name="color"></param>
            public void SetColor(System.Drawing.Graphics graphic, System.Drawing.Color color)
            {
                if (this[graphic] != null)
                {
                    ((GraphicsProperties) this[graphic]).GraphicPen.Color = 
                                ((GraphicsProperties) this[graphic]).GraphicBrush.Color = 
                                ((GraphicsProperties) this[graphic]).color = color;
                }
                else
                {
                    GraphicsProperties properties = new GraphicsProperties();
                    properties.GraphicPen.Color = properties.GraphicBrush.Color = properties.color = color;
                    this.Add(graphic, properties);
                }
            }
            
            /// <summary>
            /// Gets the color of a graphics object.
            /// </summary>
            /// <param name="graphic"></param>
            /// <returns></returns>
            public System.Drawing.Color GetColor(System.Drawing.Graphics graphic)
            {
                if (this[graphic] == null)
                    return System.Drawing.Color.Black;
                else
                    return ((GraphicsProperties) this[graphic]).color;
            }
            
            /// <summary>
            /// Gets the color of the graphics object
            /// </summary>
            /// <param name="graphic"></param>
            /// <returns></returns>
            public System.Drawing.Color GetTextBackgroundColor(System.Drawing.Graphics graphic)
            {
                if (this[graphic] == null)
                    return System.Drawing.Color.Black;
                else
                    return ((GraphicsProperties) this[graphic]).TextBackgroundColor;
            }
            
            /// <summary>
            /// Sets the color of the graphics object
            /// </summary>
            /// <param name="graphic"></param>
            /// <param name="color"></param>
            public void SetTextBackgroundColor(System.Drawing.Graphics graphic, System.Drawing.Color color)
            {
                if (this[graphic] != null)
                {
                    ((GraphicsProperties) this[graphic]).TextBackgroundColor = color;
                }
                else
                {
                    GraphicsProperties properties = new GraphicsProperties();
                    properties.TextBackgroundColor = color;
                    this.Add(graphic, properties);
                }
            }
        }
    }
    
    public class CollectionSupport : System.Collections.CollectionBase
    {
        public CollectionSupport()
        {
        }
        
        /// <summary>
        /// Adds an element to the collection
        /// </summary>
        /// <param name="element">The element to add to the collection</param>
        /// <returns>True if the element was inserted</returns>
        public virtual bool Add(System.Object element)
        {
            // IList.Add returns the new index, or -1 if the add failed.
            return !(List.Add(element) == - 1);
        }
        
        /// <summary>
        /// Adds all the element in the specified collection to this collection
        /// </summary>
        /// <param name="collection">Collection containing the elements to be added to this collection</param>
        public virtual bool AddAll(System.Collections.ICollection collection)
        {
            bool result = false;
            if (collection != null)
            {
                System.Collections.ArrayList tempElement = new System.Collections.ArrayList(collection);
                System.Collections.IEnumerator tempIterator = tempElement.GetEnumerator();
                while (tempIterator.MoveNext())
                    if (tempIterator.Current != null)
                        result = Add(tempIterator.Current);
            }
            return result;
        }
        
        public virtual bool AddAll(SupportClass.CollectionSupport collection)
        {
            return AddAll((System.Collections.ICollection) collection);
        }

		
        /// <summary>
        /// Returns true if the specified element is contained in this collection
        /// </summary>
        /// <param name="element">The element to check</param>
        /// <returns>True if the element is contained in the collection</returns>
        public virtual bool Contains(System.Object element)
        {
            return List.Contains(element);
        }
        
        /// <summary>
        /// Returns true if all the element in the specified collection are contained in this collection
        /// </summary>
        /// <param name="collection">Collection containing the elements to check</param>
        /// <returns>True if the collection elements are contained in this collection</returns>
        public virtual bool ContainsAll(System.Collections.ICollection collection)
        {
            System.Collections.ArrayList tempElement = new System.Collections.ArrayList(collection);
            System.Collections.IEnumerator tempIterator = tempElement.GetEnumerator();
            bool result = false;
            while (tempIterator.MoveNext())
                if (!(result = Contains(tempIterator.Current)))
                {
                    break;
                }
            return result;
        }
        
        public virtual bool ContainsAll(SupportClass.CollectionSupport collection)
        {
            return ContainsAll((System.Collections.ICollection) collection);
        }
        
        /// <summary>
        /// Returns true if this collection contains no elements
        /// </summary>
        /// <returns>True if there are no elements in the collection</returns>
        public virtual bool IsEmpty()
        {
            return Count == 0;
        }
		
        /// <summary>
        /// Removes the given element from the underlying collection
        /// </summary>
        /// <param name="element"></param>
        /// <returns>True if the element is removed from the collection</returns>
        public virtual bool Remove(System.Object element)
        {
            bool result = false;
            if (Contains(element))
            {
                List.Remove(element);
                result = true;
            }
            return result;
        }
        
        /// <summary>
        /// Removes from this collection all the elements that are contained in the
        /// specified collection
        /// </summary>
        /// <param name="collection">A collection </param>
        /// <returns>true if at least one element was removed </returns>
        public virtual bool RemoveAll(System.Collections.ICollection collection)
        {
            //Declarations, initializations and variables
            bool wasModified = false;
            System.Collections.ArrayList tempElement = new System.Collections.ArrayList(collection);
            System.Collections.IEnumerator tempIterator = tempElement.GetEnumerator();
            while (tempIterator.MoveNext())
                if (Contains(tempIterator.Current))
                    wasModified = Remove(tempIterator.Current);
            return wasModified;
        }
        
        public virtual bool RemoveAll(SupportClass.CollectionSupport collection)
        {
            return RemoveAll((System.Collections.ICollection) collection);
        }
        
        /// <summary>
        /// Retains only the elements in this collection that are contained in the
        /// specified collection. In other words, removes from this collection all
        /// the elements that are not contained in the specified collection.
        /// </summary>
        /// <param name="collection">A collection </param>
        /// <returns>true if at least one element was removed from this collection </returns>
        public virtual bool RetainAll(System.Collections.ICollection collection)
        {
            SupportClass.CollectionSupport tempCollection = new SupportClass.CollectionSupport();
            bool foundIt;
            bool wasModified = false;
            // Each successful removal restarts enumeration, because changing the list invalidates
            // the enumerator; this is quadratic for large lists.
            System.Collections.IEnumerator listEntry = GetEnumerator();
            tempCollection.AddAll(collection);
            while (listEntry.MoveNext())
            {
                foundIt = tempCollection.Contains(listEntry.Current);
                if (foundIt == false)
                {
                    wasModified = Remove(listEntry.Current);
                    // The flag is overwritten on each removal, so true here means the last check
                    // removed something.
                    if (wasModified)
                        listEntry = GetEnumerator();
                }
            }
            return wasModified;
        }
        
        public virtual bool RetainAll(SupportClass.CollectionSupport collection)
        {
            return RetainAll((System.Collections.ICollection) collection);
        }
        
        
        /// <summary>
        /// Copies all of the elements to the specified array
        /// </summary>
        /// <returns>An array of objects </returns>
        public virtual System.Object[] ToArray()
        {
            System.Object[] tempElements = new System.Object[Count];
            int counter = 0;
            System.Collections.IEnumerator iterator = GetEnumerator();
            while (iterator.MoveNext())
                tempElements[counter++] = iterator.Current;
            return tempElements;
        }
        
        /// <summary>
        /// Copies all of the elements to the specified array
        /// </summary>
        /// <param name="objects">The array to be populated </param>
        /// <returns>An array of objects </returns>
        public virtual System.Object[] ToArray(System.Object[] objects)
        {
            int counter = 0;
            System.Collections.IEnumerator iterator = GetEnumerator();
            while (iterator.MoveNext())
                objects[counter++] = iterator.Current;
            return objects;
        }
        
        /// <summary>
        /// Converts a simple array to a CollectionSupport object
        /// </summary>
        /// <param name="array">The array to be converted </param>
        /// <returns>The result CollectionSupport </returns>
        public static SupportClass.CollectionSupport ToCollectionSupport(System.Object[] array)
        {
            SupportClass.CollectionSupport result = new SupportClass.CollectionSupport();
            result.AddAll(array);
            return result;
        }
    }

    public class ListCollectionSupport : System.Collections.ArrayList
    {
        public ListCollectionSupport()
        {
        }
		
        public ListCollectionSupport(System.Collections.ICollection collection)
            : base(collection)
        {
        }
        
        public ListCollectionSupport(System.Int32 capacity)
            : base(capacity)
        {
        }
		
        /// <summary>
        /// Adds a nem element to the collection
        /// </summary>
        /// <param name="valueToInsert">The value to be inserted</param>
        /// <returns>True if the value was inserted</returns>
        public virtual bool Add(System.Object valueToInsert)
        {
            // Inserting at Count appends; this hides ArrayList.Add, which returns the index
            // instead.
            base.Insert(Count, valueToInsert);
            return true;
        }
		
        /// <summary>
        /// Inserts all the elements of the specified list in the specified index
        /// of the list
        /// </summary>
        /// <param name="index">The index in which to begin the insert</param>
        /// <param name="list">A list of elements to be inserted</param>
        /// <returns>True if all the elements are inserted</returns>
        public virtual bool AddAll(int index, System.Collections.IList list)
        {
            bool result = false;
            if (list != null)
            {
                System.Collections.ArrayList tempList = new System.Collections.ArrayList(list);
                System.Collections.IEnumerator tempEnumerator = tempList.GetEnumerator();
                while (tempEnumerator.MoveNext())
                {
                    // index advances with each item, so the inserted items keep their source order
                    // starting at the given position.
                    base.Insert(index++, tempEnumerator.Current);
                    result = true;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Inserts all the elements of the specified list in the specified index
        /// of the list
        /// </summary>
        /// <param name="collection">A collection of objects to inserted</param>
        public virtual bool AddAll(System.Collections.IList collection)
        {
            return AddAll(Count, collection);
        }
        
        /// <summary>
        /// Goes through the IList overload, because CollectionBase implements IList.
        /// </summary>
        public virtual bool AddAll(SupportClass.CollectionSupport collection)
        {
            return AddAll(Count, collection);
        }

        public virtual bool AddAll(int index, SupportClass.CollectionSupport collection)
        {
            return AddAll(index, (System.Collections.IList) collection);
        }

        /// <summary>
        /// Creates a shallow copy of the current collection
        /// </summary>
        /// <returns>A copy of the collection</returns>
        public virtual System.Object ListCollectionClone()
        {
            // The clone is shallow: both lists share the element objects.
            return MemberwiseClone();
        }

        /// <summary>
        /// Returns an enumerator of the current collection
        /// </summary>
        /// <returns>An enumerator over the collection</returns>
        public virtual System.Collections.IEnumerator ListIterator()
        {
            return base.GetEnumerator();
        }

        /// <summary>
        /// Removes from this collection all the elements that are contained in the
        /// specified collection
        /// </summary>
        /// <param name="collection">A collection </param>
        /// <returns>true if at least one element was removed </returns>
        public virtual bool RemoveAll(System.Collections.ICollection collection)
        {
            System.Collections.ArrayList tempElement = new System.Collections.ArrayList(collection);
            System.Collections.IEnumerator tempIterator = tempElement.GetEnumerator();
            bool wasModified = false;
            while (tempIterator.MoveNext())
            {
                // Set only when an input element is found and removed.
                if (base.Contains(tempIterator.Current))
                {
                    base.Remove(tempIterator.Current);
                    wasModified = true;
                }
            }
            return wasModified;
        }
        
        public virtual bool RemoveAll(SupportClass.CollectionSupport collection)
        {
            return RemoveAll((System.Collections.ICollection) collection);
        }
		
        /// <summary>
        /// Removes the element at the specified index
        /// </summary>
        /// <param name="index">The index of the object to remove</param>
        /// <returns>The removed object</returns>
        public virtual System.Object RemoveElement(int index)
        {
            System.Object tempObject = this[index];
            RemoveAt(index);
            return tempObject;
        }
        
        /// <summary>
        /// Removes the first ocurrence of the specified element in this collection,
        /// If the element is not found, the collection is unchanged.
        /// </summary>
        /// <param name="element">The element to remove</param>
        /// <returns>True if the specified element was removed</returns>
        public virtual bool RemoveElement(System.Object element)
        {
            //Declarations, initializations and variables
            bool result = false;
            if (Contains(element))
            {
                Remove(element);
                result = true;
            }
            return result;
        }
        
        /// <summary>
        /// Removes the first element of the list
        /// </summary>
        /// <returns>The element with index = 0</returns>
        public virtual System.Object RemoveFirst()
        {
            System.Object tempObject = this[0];
            this.RemoveAt(0);
            return tempObject;
        }

        /// <summary>
        /// Removes the last element of the list
        /// </summary>
        /// <returns>The element with index = list.size() - 1</returns>
        public virtual System.Object RemoveLast()
        {
            System.Object tempObject = this[Count - 1];
            base.RemoveAt(Count - 1);
            return tempObject;
        }
        
        /// <summary>
        /// Retains only the elements in this collection that are contained in the
        /// specified collection. In other words, removes from this collection all
        /// the elements that are not contained in the specified collection.
        /// </summary>
        /// <param name="collection">A collection </param>
        /// <returns>true if at least one element was removed </returns>
        public virtual bool RetainAll(System.Collections.ICollection collection)
        {
            //Declarations, initializations and variables 
            System.Collections.IEnumerator listEntry = this.GetEnumerator();
            SupportClass.ListCollectionSupport tempCollection = new SupportClass.ListCollectionSupport(collection);
            bool wasModified = false;               //By default there's no modification
            bool foundIt;
            //---------------------------------------
            //Checks every element from the Collection 'this'
            while (listEntry.MoveNext())
            {
                foundIt = tempCollection.Contains(listEntry.Current);
                if (foundIt == false)
                {
                    // RemoveElement removes the first equal element only, and duplicates are
                    // caught after the enumeration restarts.
                    wasModified = RemoveElement(listEntry.Current);
                    if (wasModified)
                        listEntry = this.GetEnumerator();
                }
            }
            return wasModified;
        }
        
        public virtual bool RetainAll(SupportClass.CollectionSupport collection)
        {
            return RetainAll((System.Collections.ICollection) collection);
        }

        /// <summary>
        /// Returns true if all the elementes of the specified collection are contained
        /// in the current collection
        /// </summary>
        /// <param name="collection">Collection to check if it is contained</param>
        /// <returns>True if the collection parameter is contained. Otherwise, it returns false</returns>
        public virtual bool ContainsAll(System.Collections.ICollection collection)
        {
            System.Collections.ArrayList tempElement = new System.Collections.ArrayList(collection);
            System.Collections.IEnumerator tempIterator = tempElement.GetEnumerator();
            // An empty argument returns false, the same as the CollectionSupport version.
            bool result = false;
            while (tempIterator.MoveNext())
                if (!(result = Contains(tempIterator.Current)))
                {
                    break;
                }
            return result;
        }
        
        public virtual bool ContainsAll(SupportClass.CollectionSupport collection)
        {
            return ContainsAll((System.Collections.ICollection) collection);
        }

        /// <summary>
        /// Returns a copy of the elements in the current collection within the specified index range
        /// </summary>
        /// <param name="startIndex">The starting index</param>
        /// <param name="endIndex">The ending index</param>
        /// <returns>A list collection containing a copy of the elements in the specified range</returns>
        public virtual SupportClass.ListCollectionSupport SubList(System.Int32 startIndex, System.Int32 endIndex)
        {
            //Declarations, initializations and variables
            int index = 0;
            System.Collections.IEnumerator enumerator = GetEnumerator();
            SupportClass.ListCollectionSupport subList = new SupportClass.ListCollectionSupport();
            //----------------------------------------------
            //Obtains the elements in the specified range and adds them to a new collection
            for (index = startIndex; index < endIndex; index++)
                subList.Add(this[index]);
            return subList;
        }
        
        /// <summary>
        /// Copies all of the elements to the specified array
        /// </summary>
        /// <param name="objects">The array to be populated</param>
        /// <returns>An array of objects</returns>
        public virtual System.Object[] ToArray(System.Object[] objects)
        {
            // A fresh array is allocated only when the given one is too short; a longer one keeps
            // its trailing slots.
            if (objects.Length < this.Count)
                objects = new System.Object[this.Count];
            int count = 0;
            System.Collections.IEnumerator iterator = this.GetEnumerator();
            while (iterator.MoveNext())
                objects[count++] = iterator.Current;
            return objects;
        }

        /// <summary>
        /// Returns an enumerator of the current collection starting in the 
        /// specified location of the collection
        /// </summary>
        /// <param name="index">The location to start the iteration</param>
        /// <returns>An enumerator starting in the specified location</returns>
        public virtual System.Collections.IEnumerator ListIterator(int index) //throws System.IndexOutOfRangeException
        {
            if (index < 0 || index > Count)
                throw new System.IndexOutOfRangeException();
            System.Collections.IEnumerator iterator = GetEnumerator();
            if (index > 0)
            {
                // For index 2 the loop calls MoveNext twice, leaving Current on element 1, one
                // before index; index 1 is left at position -1, the same as 0.
                for (int count = 0; iterator.MoveNext() && count < index - 1; count++)
                    ;
            }
            return iterator;
        }
        
        /// <summary>
        /// Returns the last element in the collection
        /// </summary>
        /// <returns>The last element in the collection</returns>
        public virtual System.Object GetLast()
        {
            if (Count == 0)
                throw new System.ArgumentOutOfRangeException();
            return this[Count - 1];
        }
		
        /// <summary>
        /// Returns true if this collection contains no elements
        /// </summary>
        /// <returns>True if there are no elements in the collection</returns>
        public virtual bool IsEmpty()
        {
            return (Count == 0);
        }
    	
        public virtual System.Object Set(int index, System.Object element)
        {
            System.Object tempObject = this[index];
            this[index] = element;
            return tempObject;
        }
        
        public virtual System.Object Get(int index)
        {
            return this[index];
        }
    }

    /// <summary>
    /// Support class that wraps a System.Threading.Thread.
    /// </summary>
    public class ThreadClass : IThreadRunnable
    {
        /// <summary>
        /// The instance of System.Threading.Thread
        /// </summary>
        private Thread threadField;
        
        /// <summary>
        /// Initializes a new instance of the Thread class.
        /// </summary>
        public ThreadClass()
        {
            // Without a delegate, the thread runs the virtual Run, so subclasses supply the work
            // by overriding it.
            threadField = new Thread(new ThreadStart(this.Run));
        }
        
        /// <summary>
        /// Initializes a new instance of the Thread class.
        /// </summary>
        /// <param name="Name">The name of the thread</param>
        public ThreadClass(System.String Name)
        {
            threadField = new Thread(new ThreadStart(this.Run));
            this.Name = Name;
        }
        
        /// <summary>
        /// Initializes a new instance of the Thread class.
        /// </summary>
        /// <param name="Start">A ThreadStart delegate that references the methods to be invoked when this thread begins executing</param>
        public ThreadClass(ThreadStart Start)
        {
            threadField = new Thread(Start);
        }
        
        /// <summary>
        /// Initializes a new instance of the Thread class.
        /// </summary>
        /// <param name="Start">A ThreadStart delegate that references the methods to be invoked when this thread begins executing</param>
        /// <param name="Name">The name of the thread</param>
        public ThreadClass(ThreadStart Start, System.String Name)
        {
            threadField = new Thread(Start);
            this.Name = Name;
        }
        
        /// <summary>
        /// This method has no functionality unless the method is overridden
        /// </summary>
        public virtual void  Run()
        {
        }
        
        /// <summary>
        /// Causes the operating system to change the state of the current thread instance to ThreadState.Running
        /// </summary>
        public virtual void  Start()
        {
            threadField.Start();
        }

       public virtual void Interrupt()
       {
          threadField.Interrupt();
       }
       
        /// <summary>
        /// Gets the instance of the System.Thread encapsulated by this class
        /// </summary>
        public System.Threading.Thread Instance
        {
            get
            {
                return threadField;
            }
            set
            {
                threadField = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the thread
        /// </summary>
        public System.String Name
        {
            get
            {
                return threadField.Name;
            }
            set
            {
                // The name is set only once; later assignments are silently ignored, matching
                // Thread.Name, which also accepts a single write.
                if (threadField.Name == null)
                    threadField.Name = value;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating the scheduling priority of a thread
        /// </summary>
        public System.Threading.ThreadPriority Priority
        {
            get
            {
                return threadField.Priority;
            }
            set
            {
                threadField.Priority = value;
            }
        }
        
        /// <summary>
        /// Gets a value indicating the execution status of the current thread
        /// </summary>
        public bool IsAlive
        {
            get
            {
                return threadField.IsAlive;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether or not a thread is a background thread.
        /// </summary>
        public bool IsBackground
        {
            get
            {
                return threadField.IsBackground;
            }
            set
            {
              threadField.IsBackground = value;
            }
        }
        
        /// <summary>
        /// Blocks the calling thread until a thread terminates
        /// </summary>
        public void Join()
        {
            threadField.Join();
        }
        
        /// <summary>
        /// Blocks the calling thread until a thread terminates or the specified time elapses
        /// </summary>
        /// <param name="MiliSeconds">Time of wait in milliseconds</param>
        public void Join(long MiliSeconds)
        {
            lock (this)
            {
                // One millisecond is 10,000 ticks of 100 ns, so 5 ms becomes 50,000 ticks.
                threadField.Join(new System.TimeSpan(MiliSeconds * 10000));
            }
        }
        
        /// <summary>
        /// Blocks the calling thread until a thread terminates or the specified time elapses
        /// </summary>
        /// <param name="MiliSeconds">Time of wait in milliseconds</param>
        /// <param name="NanoSeconds">Time of wait in nanoseconds</param>
        public void Join(long MiliSeconds, int NanoSeconds)
        {
            lock (this)
            {
                // One tick is 100 ns, so the nanoseconds are divided by 100.
                threadField.Join(new System.TimeSpan(MiliSeconds * 10000 + NanoSeconds / 100));
            }
        }
        
        /// <summary>
        /// Resumes a thread that has been suspended
        /// </summary>
        public void Resume()
        {
            threadField.Resume();
        }
        
        /// <summary>
        /// Raises a ThreadAbortException in the thread on which it is invoked, 
        /// to begin the process of terminating the thread
        /// </summary>
        public void Abort()
        {
            threadField.Abort();
        }
        
        /// <summary>
        /// Raises a ThreadAbortException in the thread on which it is invoked,
        /// to begin the process of terminating the thread while also providing
        /// exception information about the thread termination.
        /// </summary>
        /// <param name="stateInfo">An object that contains application-specific information, such as state, which can be used by the thread being aborted</param>
        public void Abort(System.Object stateInfo)
        {
            lock (this)
            {
                threadField.Abort(stateInfo);
            }
        }
        
        /// <summary>
        /// Suspends the thread, if the thread is already suspended it has no effect
        /// </summary>
        public void Suspend()
        {
            threadField.Suspend();
        }
        
        /// <summary>
        /// Obtains a System.String that represents the current object
        /// </summary>
        /// <returns>A System.String that represents the current object</returns>
        public override System.String ToString()
        {
            return "Thread[" + Name + "," + Priority.ToString() + ",]";
        }
        
        /// <summary>
        /// Gets the currently running thread
        /// </summary>
        /// <returns>The currently running thread</returns>
        public static ThreadClass Current()
        {
            // The wrapper's own thread is never started; it is replaced by the calling thread, so
            // Run is unused.
            ThreadClass CurrentThread = new ThreadClass();
            CurrentThread.Instance = Thread.CurrentThread;
            return CurrentThread;
        }
    }
}
