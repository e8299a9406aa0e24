/*
 * Reads and writes skin and settings XML files and turns node text into skin file paths, icons and
 * images. An instance holds one loaded skin document: setting SkinDirectory loads SettingFileName
 * from that folder, restores the old state if the load fails, then raises SkinChanged. GetText,
 * GetPath, GetIcon and GetImage then look up XPath expressions in that document. The static
 * GetText and SetXMLText overloads work on any document or file path. The path overloads fall back
 * to a sibling ".xmlbck" backup when a load fails, and SetXMLText refreshes that backup after each
 * save. Every XML access runs under one static lock shared by all instances.
 */
using System;
using System.Xml;
using System.IO;
using System.Drawing;
using selmetor.utility;
namespace selmetor.common
{
	/// <summary>
	/// 包含有关配置ui需要的信息和方法
	/// </summary>
	public class SkinConfig
	{
		/// <summary>
		/// Static, so every SkinConfig instance and every static helper serialize on the same
		/// monitor; nested calls such as GetIcon to GetPath to GetText re-enter it on the same
		/// thread without blocking.
		/// </summary>
		static object SynRoot = new object();//线程同步
		public static void ApplicationExit(object sender,EventArgs e)
		{
			Microsoft.VisualBasic .Interaction .MsgBox("");
		}
		public SkinConfig()
		{
		}
		//皮肤更改后的处理
        public event EventHandler SkinChanged
        {
            add
            {
                // Subscription changes lock the instance, while the SkinDirectory setter reads and
                // invokes the delegate without this lock.
                lock (this)
                {
                    SkinChangedEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    SkinChangedEvent -= value;
                }
            }
        }
        private EventHandler SkinChangedEvent;
        /// <summary>
        /// Stays null until SkinDirectory is first assigned an existing folder, so GetPath combines
        /// with a null directory before then.
        /// </summary>
        private string _skindir;
		private string _setFileName=null;
		/// <summary>
		/// 得到皮肤配置文件
		/// </summary>
		private XmlDocument _xd=null;
		/// <summary>
		/// 完全节点路径字符串
		/// </summary>
		static string FullNodestr="";
		/// <summary>
		/// 加载皮肤配置文件
		/// </summary>
		private void LoadSkin()
		{
			lock(SynRoot)
			{
				_xd=new XmlDocument();
				// With no resolver, external resources referenced by the skin file are not fetched
				// during Load.
				_xd.XmlResolver=null;
				_xd.Load(Path.Combine(SkinDirectory ,SettingFileName));			
			}
		}
		/// <summary>
		/// 得到或设置皮肤设置文件类型
		/// </summary>
		public string SettingFileName
		{
			get
			{
				// Defaults lazily to "setting.xml", and the setter ignores null, so the getter
				// never returns null.
				if(_setFileName==null)
				{
					_setFileName="setting.xml";
					return _setFileName;
				}
				return _setFileName;
			}
			set
			{
				if(value==null)
					return;
				_setFileName=value;
			}
		}
		/// <summary>
		/// 皮肤目录存储位置
		/// </summary>
		public string SkinDirectory
		{
			get
			{
				return _skindir;
			}
			set
			{
				if(value==null)
					return;
				// Assigning the current path again neither reloads the file nor raises
				// SkinChanged.
				if((_skindir ?? "")==value)//只有当两个路径不一样时才加载
					return;

				if(Directory.Exists(value)==true)
				{
					string oldDir=_skindir;
					XmlDocument oldXd=_xd;
					_skindir=value;
					try
					{
						LoadSkin();
					}
					catch
					{
						// Both the directory and the previous document are put back before
						// rethrowing, so a failed load leaves the object as it was.
						_skindir=oldDir;
						_xd=oldXd;
						throw;
					}
					//皮肤更改了,发送事件
					if(SkinChangedEvent!=null)
						SkinChangedEvent(this,EventArgs.Empty);
				}
				else
					throw new FileNotFoundException("不能加载皮肤目录");
			}
		}
		/// <summary>
		/// 根据完全表达式得到节点的文本内容
		/// </summary>
		/// <param name="cfg"></param>
		/// <returns></returns>
		public string GetText(string cfg)
		{
			lock(SynRoot)
			{
				// Returns null until a skin has loaded.
				if(this._xd==null)
					return null;
				XmlNode selNode=this._xd.SelectSingleNode(cfg);
				try{
					// When the expression matches nothing, selNode is null and the caught
					// NullReferenceException turns into a null result.
					return selNode.InnerText;
				}
				catch(NullReferenceException ex){return null;}
			}
		}
        public static string GetText(XmlDocument xmlDoc, string cfg)
        {
            lock (SynRoot)
            {
                if (xmlDoc == null)
                    return null;
                XmlNode selNode = xmlDoc.SelectSingleNode(cfg);
                try
                {
                    return selNode.InnerText;
                }
                catch (NullReferenceException ex) { return null; }
            }
        }
        /// <summary>
        /// 根据完全表达式得到节点的文本内容
        /// </summary>
        /// <param name="XmlPath">XML路径</param> 
        /// <param name="cfg">节点路径</param> 
        /// <returns></returns>
        /// 20090530增加异常处理，如果XML读取发生异常化，则根据备份XML生成一份
        /// 当然不是万能的，只是在很多地方比较简单的处理，若本代码执行成功则，接下来的代码执行没问题
        public static string GetText(string XmlPath, string cfg)
        {//静态方法
            lock (SynRoot)
            {
                if (!File.Exists(XmlPath))
                    return null;
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                try
                {
                    doc.Load(XmlPath);
                }
                catch (Exception ex)
                {
                    string XmlBackPath = "";
                    FileInfo fiTemp = new FileInfo(XmlPath);
                    // The backup sits beside the file with its extension replaced, e.g.
                    // "skin\setting.xml" maps to "skin\setting.xmlbck".
                    XmlBackPath = Path.Combine(fiTemp.DirectoryName, fiTemp.Name.Substring(0, fiTemp.Name.LastIndexOf(".")) + ".xmlbck");
                    if (!File.Exists(XmlBackPath))
                        throw;
                    File.Delete(XmlPath);
                    // If the backup is missing, the load error is rethrown and the original
                    // file is kept.
                    File.Copy(XmlBackPath, XmlPath);
                    // A load failure is rethrown when no backup exists. Otherwise the broken file
                    // is overwritten from the backup and loaded again, and a second failure
                    // propagates.
                    doc.Load(XmlPath);

                }
                return GetText(doc, cfg);
                
            }
        }
		/// <summary>
		/// 根据完全表达式得到相对节点路径
		/// </summary>
		/// <param name="cfg"></param>
		/// <returns></returns>
		public string GetPath(string cfg)
		{
			// A missing node yields the skin directory itself, e.g. "skins\blue", which
			// File.Exists reports as absent, so GetIcon and GetImage return null.
			string text=GetText(cfg);
			//节点是文本节点.
			return Path.Combine( _skindir,text ?? "");
		}
		/// <summary>
		/// 得到图标
		/// </summary>
		/// <param name="cfg"></param>
		/// <returns></returns>
		public Icon GetIcon(string cfg)
		{
			//当正出现异常时，直接返回Null
			try
			{
				// Only IOException is caught below, so other exceptions, such as a malformed icon
				// file, reach the caller.
				lock(SynRoot)
				{
					string path=GetPath(cfg);
					if(File.Exists(path)==false)
					{
						return null;
					}
					return new Icon(path);
				}
			}
			catch(IOException ex)
			{
				selmetor.utility.Diagnostics.Debug.Write(ex);
				return null;
			}
		}
		/// <summary>
		/// 得到图片
		/// </summary>
		/// <param name="cfg"></param>
		/// <returns></returns>
		public Image GetImage(string cfg)
		{
			try
			{
				lock(SynRoot)
				{
					string path=GetPath(cfg);
					if(File.Exists(path)==false)
						return null;
					// The returned Image belongs to the caller.
					Image img=Image.FromFile(path);
					return img;
				}
			}
			catch(IOException ex)
			{
				selmetor.utility.Diagnostics.Debug.Write(ex);
				return null;
			}
		}
		/// <summary>
		/// 得到原始文档
		/// </summary>
		public XmlDocument XmlDocument
		{
			get
			{
				return _xd;
			}
		}
		/// <summary>
		/// 设置XML文档指定位置的值
		/// </summary>
		/// <param name="xmlDoc">文档</param>
		/// <param name="Key">键</param>
		/// <param name="Value">值</param>
		/// 文档不存在时自动创建并返回文档引用
		/// 说明和注释节点暂不支持修改
		public static void SetXMLText(XmlDocument xmlDoc, string Key, string Value)
		{
			lock(SynRoot)
			{
				// The root element is read before the lookup, so the document must already have
				// one.
				if(xmlDoc==null)
					throw new ArgumentNullException("xmlDoc");
				//得到根节点
				XmlElement docElem = xmlDoc.DocumentElement;
				//将Key转换成一个节点
				XmlElement nodeElemTemp;
				try
				{
					nodeElemTemp = (XmlElement)xmlDoc.SelectSingleNode(Key);
				}
				catch(Exception ex)
				{
					throw new Exception(ex.ToString());
				}
				if(nodeElemTemp==null)//节点不存在
				{
                    // Key must be an absolute path. The first character is dropped before
                    // splitting, e.g. "/root/a/b" gives {"root","a","b"}.
                    string[] nodes = new string[0];
					//得到节点中的表达式分割数组
					nodes=Key.Remove(0,1).Split('/');
					//逐级递减
					string keytemp=Key;
					// The loop strips one trailing segment per pass, looking for the deepest
					// existing ancestor. For "/root/a/b" with only root present, i=2 tries
					// "/root/a" and misses, then i=1 finds "/root" and stops with i=1.
					int index=0;
					int i;
					//建立原始节点
					for(i=nodes.Length-1;i>=0;i--)
					{
						//子节点不存在时让循环退出之
						//按照逆序递减
						index=keytemp.LastIndexOf("/");
						keytemp=keytemp.Remove(index,keytemp.Length-index);
						nodeElemTemp=GetNode(keytemp,docElem) as XmlElement;
						if(nodeElemTemp!=null)
							break;
					}
					//当节点全部不存在时,父节点默认为文档
					if(nodeElemTemp==null)
					{
						// With no ancestor found, creation starts under the root element at
						// nodes[1], so nodes[0] is assumed to be the root's name.
						nodeElemTemp=xmlDoc.DocumentElement;
						//将节点索引为1,继续向下递增
						i=1;
					}
					// Creates nodes[i] onward below the found ancestor. In the trace above, "a"
					// and then "b" are appended under root.
					for(;i<=nodes.Length-1;i++)
					{
						//建立子节点
						nodeElemTemp=nodeElemTemp.AppendChild(xmlDoc.CreateElement(nodes[i])) as XmlElement;
					}
					nodeElemTemp.InnerText=Value;//将节点值设置
				}
				else
				{
					nodeElemTemp.InnerText=Value;//将节点值设置
				}
			}
		}
		/// <summary>
		/// 设置XML文档指定位置的值
		/// </summary>
		/// <param name="xmlPath">XML路径</param>
		/// <param name="Key">键</param>
		/// <param name="Value">值</param>
		/// 文档不存在时自动创建并返回文档引用
		/// 说明和注释节点暂不支持修改
		public static void SetXMLText(string xmlPath, string Key, string Value)
		{
			lock(SynRoot)
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				//将Key表达式转换成一个数组并剔除第一个
				string[] nodes=Key.Remove(0,1).Split( '/');
				if(File.Exists(xmlPath)==false)
				{
					XmlElement NodeTemp=null;
					// A new file gets an XML declaration, nodes[0] as its root and each later
					// segment nested one level deeper, with Value on the deepest element.
					XmlProcessingInstruction procNode = doc.CreateProcessingInstruction("xml",   "version='1.0' encoding='UTF-8'");
					doc.InsertBefore( procNode, doc.ChildNodes[0]);   //   插入处理指令
					XmlElement newElem=null;
					int index=0;
					//创建根节点
					foreach(string node in nodes)
					{
						if(NodeTemp==null)
						{
							NodeTemp=doc.CreateElement(nodes[index]) as XmlElement;
							doc.AppendChild(NodeTemp);
							newElem=NodeTemp;
						}
						else
						{
							newElem=newElem.AppendChild(doc.CreateElement(nodes[index])) as XmlElement;
						}
						index+=1;
					}
					newElem.InnerText=Value;
					doc.Save(xmlPath);
				}
				else
				{
                    string XmlBackPath = "";
                    FileInfo fiTemp = new FileInfo(xmlPath);
                    XmlBackPath = Path.Combine(fiTemp.DirectoryName, fiTemp.Name.Substring(0, fiTemp.Name.LastIndexOf(".")) + ".xmlbck");
					try
					{
						doc.Load(xmlPath);
					}
					catch(Exception ex)
					{
						if(!File.Exists(XmlBackPath))
							throw;
						File.Delete(xmlPath);
						File.Copy(XmlBackPath, xmlPath);
						doc.Load(xmlPath);
					}
					// Updates an existing file in place and then saves it. The backup below is
					// deleted and recopied from the saved file, so it always mirrors the last
					// successful write.
					SetXMLText(doc,Key,Value);
					doc.Save(xmlPath);
					//20090530增加文件删除和拷贝操作，确保备份XML始终是随系统更新而更新的，最新的数据
					if (File.Exists(XmlBackPath))
					{
						File.Delete(XmlBackPath);
					}
					File.Copy(xmlPath, XmlBackPath);

				}
			}
		}
		/// <summary>
		/// Depth-first search from node for the first element whose name path, built by
		/// FullNodeText, equals key. Text nodes are skipped, and null means no match.
		/// </summary>
		protected static XmlNode GetNode(string key,XmlNode node)
		{
			XmlNode nodeFind=null;
			string nodeStrTemp = FullNodeText(node);
            if (key == nodeStrTemp)
                return node;
            if (node.ChildNodes.Count > 0)
            {
                if (node.NodeType == XmlNodeType.Text)
                    return null;
                int index = 0;
                XmlNode nodetemp;
                //循环递归找节点，直到找到节点为止，或者全部循环完毕
                for (index = 0; index <= node.ChildNodes.Count - 1; index++)
                {
                    nodetemp = GetNode(key, node.ChildNodes[index]);
                    if (nodetemp != null)
                        return nodetemp;
                }
            }
            else if (node.NodeType == XmlNodeType.Text)
            {//如果只是文本，直接返回，此操作
                //是为了将文本节点排除
                return null;
            }
			return nodeFind;
		}
		/// <summary>
		/// Builds "/name/.../name" by prepending each LocalName into the static FullNodestr while
		/// walking up to the node whose parent is the document. The buffer is reset there, so it
		/// holds state between recursive calls and relies on callers holding SynRoot, as SetXMLText
		/// does.
		/// </summary>
		protected static string FullNodeText(XmlNode node)
		{
			//如果是文本节点，直接返回
			if(node.NodeType==XmlNodeType.Text)
				return "";
			//循环递加
			FullNodestr="/"+node.LocalName +FullNodestr;
			//如果是文档
			if(node.ParentNode.NodeType==XmlNodeType.Document)
			{
				string nodestrT=FullNodestr;
				FullNodestr="";
				return nodestrT;
			}
			string nodestrTemp= FullNodeText(node.ParentNode);
			if(nodestrTemp!=null)
				return nodestrTemp;
			return null;
		}
	}
}
