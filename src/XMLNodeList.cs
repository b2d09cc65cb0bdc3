/*
 * An ArrayList of XMLNode used as a stack: Push appends and returns the new count, and Pop removes
 * and returns the last item.
 */
using System.Collections;
using System.Collections.Generic;
public class XMLNodeList : ArrayList
{
	public XMLNodeList ():base()
	{
				
	}
	
	public XMLNode Pop()
	{
		XMLNode node = null;
		node = (XMLNode)this[this.Count - 1];
		this.Remove(node);
		return node;
	}
	
	public int Push(XMLNode item)
	{
		Add(item);
		return this.Count;
	}
}
