/*
 * Reads and writes a config object as XML, one element per ident from ConfigHelper.InitIdents.
 * Load copies element text into the idents and then calls ConfigHelper.LoadConfigValue. Save calls
 * ConfigHelper.SaveConfigValue first, then writes the idents in Index order. List idents map to a
 * parent element holding one Item per value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;

namespace QuavaVex
{
    public class XmlConfig<TConfig> : BaseConfig<TConfig> where TConfig : XmlConfig<TConfig>, new()
    {
        public override bool Load(string filename)
        {
            var result = false;

            // A blank name falls back to ConfigFile in the current directory.
            if (filename.IsNullOrWhiteSpace())
            {
                filename = DirEx.CurrentDir() + ConfigFile;
            }

            if (filename.IsNullOrWhiteSpace())
            {
                throw new ApplicationException("Config file name is empty.");
            }

            // A missing file is not an error: Load returns false before anything is read.
            if (!File.Exists(filename))
            {
                return false;
            }

            try
            {
                var Idents = ConfigHelper.InitIdents(current);

                XmlDocument doc = new XmlDocument();
                // With no resolver, external entities and DTDs referenced by the file are not
                // fetched.
                doc.XmlResolver = null;
                doc.Load(filename);
                var root = doc.DocumentElement;
                foreach (var v in Idents.Values)
                {
                    if (root == null) continue;
                    // GetElementsByTagName searches the whole tree, not only direct children, and
                    // a key with zero or several matches is skipped.
                    var ChildNodes = root.GetElementsByTagName(v.Key);
                    if (ChildNodes.Count != 1) continue;
                    if (v.IsList)
                    {
                        // Old items are cleared first, so an element with two Item children yields
                        // exactly two values.
                        v.Values.Clear();
                        foreach (XmlNode child in ChildNodes[0].ChildNodes)
                        {
                            v.Values.Add(child.InnerText);
                        }
                    }
                    else
                    {
                        v.Value = ChildNodes[0].InnerText;
                    }
                }

                ConfigHelper.LoadConfigValue(current, Idents);
                result = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                result = false;
            }

            return result;
        }

        public override void Save(string filename)
        {
            List<string> Lines = new List<string>();
            Lines.Add(@"<?xml version=""1.0"" encoding=""utf-8"" ?>");
            Lines.Add("<!-- " + Description + "-->");
            Lines.Add(@"<" + GetType().Name + ">");
            var Idents = ConfigHelper.InitIdents(current);
            if (filename.IsNullOrWhiteSpace())
            {
                filename = DirEx.CurrentDir() + ConfigFile;
            }

            if (filename.IsNullOrWhiteSpace())
            {
                throw new ApplicationException("Config file name is empty.");
            }

            ConfigHelper.SaveConfigValue(Current, Idents);
            // Sorting by Index fixes the written order, and two idents sharing an Index make
            // SortedList.Add throw.
            SortedList<int, Ident> SortList = new SortedList<int, Ident>();
            foreach (var v in Idents.Values) SortList.Add(v.Index, v);
            foreach (var v in SortList.Values)
            {
                if (!v.Description.IsNullOrEmpty())
                {
                    Lines.Add(@"  <!-- " + v.Description + "-->");
                }

                if (!v.IsList)
                {
                    // Escaping keeps characters such as < and & inside the element text.
                    Lines.Add(@"  <" + v.Key + ">" + SecurityElement.Escape(v.Value) + @"</" + v.Key + ">");
                    continue;
                }

                Lines.Add(@"  <" + v.Key + ">");
                foreach (var value in v.Values)
                {
                    Lines.Add(@"    <Item>" + SecurityElement.Escape(value) + @"</Item>");
                }

                Lines.Add(@"  </" + v.Key + ">");
            }

            Lines.Add(@"</" + GetType().Name + ">");

            // The directory is created first, and then the whole file is overwritten in UTF-8.
            DirEx.CreateDir(Path.GetDirectoryName(filename));
            File.WriteAllLines(filename, Lines.ToArray(), Encoding.UTF8);
        }
    }
}
