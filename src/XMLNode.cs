using System.Collections;
//XML文档中的节点类，无时无刻不在使用着的基础类。
public 	class  XMLNode : Hashtable
{
	public XMLNode ():base(){
		
	}
	
	/// <summary>
	/// 获取指定位置的XMLNodeList
	/// </summary>
	/// <returns>
	/// The node list.
	/// </returns>
	/// <param name='path'>
	/// 需要获取的XMLNodeList
	/// </param>
	public XMLNodeList GetNodeList(string path)
	{
		return (GetObject(path) as XMLNodeList);
	}
	
	/// <summary>
	/// Gets the node_.
	/// </summary>
	/// <returns>
	/// The node_.
	/// </returns>
	/// <param name='path'>
	/// Path.
	/// </param>
	public XMLNode GetNode(string path)
	{
		return (GetObject(path) as XMLNode);
	}
	
	/// <summary>
	/// Gets the value_.
	/// </summary>
	/// <returns>
	/// The value_.
	/// </returns>
	/// <param name='path'>
	/// Path.
	/// </param>
	public string GetValue(string path)
	{
		return (GetObject(path) as string);
	}
	
	/// <summary>
	/// 通过路径查找XMLNode节点
	/// </summary>
	/// <param name='path'>
	/// </param>
	private object GetObject(string path){
		// Segments are separated by '>', and a segment after a list is a numeric index. For
		// example, "id>0>_text" picks the list under "id", then its first node, then that node's
		// text.
		string[] strs=path.Split('>');
		XMLNode currNode=this;
		XMLNodeList currList=null;
		bool isList=false;
		object obj;
		for (int i=0;i<strs.Length;i++) {
			if(isList){
				// The index must parse as an int and be in range, or this throws.
				currNode=(XMLNode)currList[(int.Parse(strs[i]))];
				obj=currNode;
				isList=false;
			}else{
				obj=currNode[strs[i]];
				if(obj is ArrayList){
					// A list value must be an XMLNodeList.
					currList=(XMLNodeList)(obj as ArrayList);
					isList=true;
				}else{
					// A non-list value ends the walk, and any remaining segments are ignored. A
					// missing key returns null.
					return obj;
				}
			}
		}
		// A path that ends on a list key returns the whole list.
		if(isList){
			return currList;
		}
		return currNode;
	}
}
