// Stand-in for FairyGUI's UIPackage, PackageItem, UIObjectFactory and ObjectType.
//
// A package is described by src/Resources/UI/<PackageName>.xml, read through
// Resources.Load<TextAsset>(assetPath); the game's CacheManager adds packages with
// UIPackage.AddPackage("UI/" + packageName). The description holds what the generated classes need:
//
//   <package id="qzw832si" name="LoadingUI">
//     <component id="qqb0x" name="LoadingNode" extension="Component" size="750,1334">
//       <controller name="status" pages="normal,selected"/>       page names, comma separated; index = order
//       <loader name="bg"/>               GLoader          <text name="versionLabel" text="v1"/>   GTextField
//       <richtext name="desc"/>           GRichTextField   <input name="nameInput"/>               GTextInput
//       <image name="icon"/>              GImage           <graph name="mask"/>                    GGraph
//       <group name="idGroup"/>           GGroup           <movieclip name="eft"/>                 GMovieClip
//       <list name="list" defaultItem="ui://qzw832siabcd"/>                                        GList
//       <button/>, <label/> without src: a bare GButton / GLabel
//       <component name="adapterNode" src="w63ky"/>         same package: the item id
//       <component name="okBtn" src="ui://abcd1234xyz"/>    other package: the full url
//       <transition name="ani" duration="0.5"><label name="hit" time="0.2"/></transition>
//     </component>
//     <image id="x1" name="City1ShadowIcon"/>   any other item kind: known by id and name, for urls only
//   </package>
//
// - Items: every top-level element with an id. `extension` of a component is Component (default), Button,
//   Label or ProgressBar.
//   A Button component with mode="Check" is a check button: each click turns its selected state over.
// - Inside a component, object elements are the children in GetChildAt order, <controller> elements the
//   controllers in GetControllerAt order, <transition> elements the transitions in GetTransitionAt order
//   (the three kinds may be interleaved). Any child element with src= is made by creating that item.
// - Child attributes applied: name, size="w,h", xy="x,y", pivot="x,y" (with anchor="true": pivot as anchor),
//   visible="false", text / title (a button's or label's title), icon (a loader's url); list: defaultItem.
// - Creating an item: an extension type registered with UIObjectFactory.SetPackageItemExtension for its url
//   ("ui://" + package id + item id, or "ui://PackageName/ItemName") is instantiated; else the item's kind.
//   Then ConstructFromResource builds children, controllers and transitions, then calls ConstructFromXML.
// - Urls: "ui://" + package id + item id, or "ui://PackageName/ItemName". A url or CreateObject naming a
//   package not yet added adds it (found by scanning Resources/UI/*.xml for the id or name).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public class PackageItem
    {
        public UIPackage owner;
        public string id;
        public string name;
        /// <summary>The element's kind: component, image, ...</summary>
        public string type;
        /// <summary>For components: Component, Button, Label or ProgressBar.</summary>
        public string extension;
        /// <summary>For components: the description.</summary>
        public XML componentData;
    }

    public class UIPackage
    {
        static readonly Dictionary<string, UIPackage> _packageInstById = new Dictionary<string, UIPackage>();
        static readonly Dictionary<string, UIPackage> _packageInstByName = new Dictionary<string, UIPackage>();
        static readonly List<UIPackage> _packageList = new List<UIPackage>();
        static Dictionary<string, string> _pathsById;
        static Dictionary<string, string> _pathsByName;
        static XML _stringsSource;

        readonly Dictionary<string, PackageItem> _itemsById = new Dictionary<string, PackageItem>();
        readonly Dictionary<string, PackageItem> _itemsByName = new Dictionary<string, PackageItem>();

        public string id { get; private set; }
        public string name { get; private set; }
        public string assetPath { get; private set; }

        // ---------------------------------------------------------------- packages

        /// <summary>Adds the package described at a Resources path such as "UI/LoadingUI" (once; later calls return it).</summary>
        public static UIPackage AddPackage(string assetPath)
        {
            foreach (UIPackage p in _packageList)
                if (p.assetPath == assetPath) return p;
            TextAsset asset = Resources.Load<TextAsset>(assetPath);
            if (asset == null) throw new Exception("FairyGUI: Cannot load ui package in '" + assetPath + "'");
            XML xml = new XML(asset.text);
            string pkgId = xml.GetAttribute("id");
            if (_packageInstById.TryGetValue(pkgId, out UIPackage existing)) return existing;
            UIPackage pkg = new UIPackage { id = pkgId, name = xml.GetAttribute("name"), assetPath = assetPath };
            foreach (XML e in xml.Elements())
            {
                if (!e.HasAttribute("id")) continue;
                PackageItem pi = new PackageItem
                {
                    owner = pkg,
                    id = e.GetAttribute("id"),
                    name = e.GetAttribute("name"),
                    type = e.name,
                    extension = e.name == "component" ? e.GetAttribute("extension", "Component") : null,
                    componentData = e.name == "component" ? e : null,
                };
                pkg._itemsById[pi.id] = pi;
                if (pi.name != null) pkg._itemsByName[pi.name] = pi;
            }
            _packageInstById[pkg.id] = pkg;
            _packageInstByName[pkg.name] = pkg;
            _packageList.Add(pkg);
            return pkg;
        }

        public static void RemovePackage(string packageIdOrName)
        {
            if (!_packageInstById.TryGetValue(packageIdOrName, out UIPackage pkg) && !_packageInstByName.TryGetValue(packageIdOrName, out pkg))
                throw new Exception("FairyGUI: '" + packageIdOrName + "' is not a valid package id or name.");
            _packageInstById.Remove(pkg.id);
            _packageInstByName.Remove(pkg.name);
            _packageList.Remove(pkg);
        }

        public static UIPackage GetById(string id) => id != null && _packageInstById.TryGetValue(id, out UIPackage p) ? p : null;

        public static UIPackage GetByName(string name) => name != null && _packageInstByName.TryGetValue(name, out UIPackage p) ? p : null;

        /// <summary>The added package of this id or name, else the one described in Resources/UI (added now), else null.</summary>
        static UIPackage FindOrAdd(string idOrName)
        {
            UIPackage pkg = GetById(idOrName) ?? GetByName(idOrName);
            if (pkg != null) return pkg;
            if (_pathsById == null || (!_pathsById.ContainsKey(idOrName) && !_pathsByName.ContainsKey(idOrName))) ScanDescriptions();
            return _pathsById.TryGetValue(idOrName, out string path) || _pathsByName.TryGetValue(idOrName, out path) ? AddPackage(path) : null;
        }

        /// <summary>Reads the id and name of each package description in Resources/UI.</summary>
        static void ScanDescriptions()
        {
            _pathsById = new Dictionary<string, string>();
            _pathsByName = new Dictionary<string, string>();
            string dir = Path.Combine(Resources.root, "UI");
            if (!Directory.Exists(dir)) return;
            foreach (string file in Directory.GetFiles(dir, "*.xml"))
            {
                using XmlReader reader = XmlReader.Create(file);
                if (reader.MoveToContent() != XmlNodeType.Element) continue;
                string path = "UI/" + Path.GetFileNameWithoutExtension(file);
                string pkgId = reader.GetAttribute("id"), pkgName = reader.GetAttribute("name");
                if (pkgId != null) _pathsById[pkgId] = path;
                if (pkgName != null) _pathsByName[pkgName] = path;
            }
        }

        // ---------------------------------------------------------------- urls

        /// <summary>"ui://PackageName/ItemName" becomes "ui://" + package id + item id; an id url is returned as it is.</summary>
        public static string NormalizeURL(string url)
        {
            if (url == null) return null;
            int pos1 = url.IndexOf("//", StringComparison.Ordinal);
            if (pos1 == -1) return null;
            int pos2 = url.IndexOf('/', pos1 + 2);
            if (pos2 == -1) return url;
            return GetItemURL(url.Substring(pos1 + 2, pos2 - pos1 - 2), url.Substring(pos2 + 1));
        }

        public static string GetItemURL(string pkgName, string resName)
        {
            UIPackage pkg = FindOrAdd(pkgName);
            PackageItem pi = pkg?.GetItemByName(resName);
            return pi == null ? null : "ui://" + pkg.id + pi.id;
        }

        /// <summary>The item a url names, or null.</summary>
        public static PackageItem GetItemByURL(string url)
        {
            if (url == null) return null;
            int pos1 = url.IndexOf("//", StringComparison.Ordinal);
            if (pos1 == -1) return null;
            int pos2 = url.IndexOf('/', pos1 + 2);
            if (pos2 != -1) return FindOrAdd(url.Substring(pos1 + 2, pos2 - pos1 - 2))?.GetItemByName(url.Substring(pos2 + 1));
            string rest = url.Substring(pos1 + 2);
            foreach (UIPackage p in _packageList)
                if (rest.StartsWith(p.id, StringComparison.Ordinal) && p._itemsById.TryGetValue(rest.Substring(p.id.Length), out PackageItem pi)) return pi;
            if (_pathsById == null) ScanDescriptions();
            foreach (KeyValuePair<string, string> d in new Dictionary<string, string>(_pathsById))
                if (rest.StartsWith(d.Key, StringComparison.Ordinal) && GetById(d.Key) == null)
                {
                    PackageItem pi = AddPackage(d.Value).GetItem(rest.Substring(d.Key.Length));
                    if (pi != null) return pi;
                }
            return null;
        }

        public PackageItem GetItem(string itemId) => itemId != null && _itemsById.TryGetValue(itemId, out PackageItem pi) ? pi : null;

        public PackageItem GetItemByName(string resName) => resName != null && _itemsByName.TryGetValue(resName, out PackageItem pi) ? pi : null;

        // ---------------------------------------------------------------- objects

        public static GObject CreateObject(string pkgName, string resName) => FindOrAdd(pkgName)?.CreateObject(resName);

        public static GObject CreateObjectFromURL(string url)
        {
            PackageItem pi = GetItemByURL(url);
            return pi == null ? null : pi.owner.CreateObject(pi);
        }

        public GObject CreateObject(string resName)
        {
            PackageItem pi = GetItemByName(resName);
            if (pi == null)
            {
                Debug.LogError("FairyGUI: resource not found - " + resName + " in " + name);
                return null;
            }
            return CreateObject(pi);
        }

        GObject CreateObject(PackageItem item)
        {
            GObject g = UIObjectFactory.NewObject(item);
            if (g == null) return null;
            g.packageItem = item;
            if (g is GComponent com) com.ConstructFromResource();
            else g.name = item.name;
            return g;
        }

        /// <summary>Makes a child that a component's description names.</summary>
        internal GObject CreateChild(XML e)
        {
            string src = e.GetAttribute("src");
            GObject child;
            if (src != null)
            {
                PackageItem pi = src.StartsWith("ui://", StringComparison.Ordinal) ? GetItemByURL(src) : GetItem(src);
                if (pi == null) throw new Exception("FairyGUI: " + name + ": item '" + src + "' of child '" + e.GetAttribute("name") + "' not found");
                child = pi.owner.CreateObject(pi);
            }
            else child = UIObjectFactory.NewObject(UIObjectFactory.ObjectTypeOf(e.name));
            child.SetupFromXML(e);
            return child;
        }

        /// <summary>The strings source set for translation (kept; texts are not rewritten).</summary>
        public static void SetStringsSource(XML source) { _stringsSource = source; }

        internal static float ParseFloat(string s) => float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    public enum ObjectType { Image, MovieClip, Graph, Loader, Group, Text, RichText, InputText, Component, List, Label, Button }

    public static class UIObjectFactory
    {
        static readonly Dictionary<string, Type> _packageItemExtensions = new Dictionary<string, Type>();

        /// <summary>Items of this url ("ui://" + package id + item id, or "ui://PackageName/ItemName") are made as type.</summary>
        public static void SetPackageItemExtension(string url, Type type) { _packageItemExtensions[url] = type; }

        /// <summary>A new object for a package item: its registered extension type, else its kind.</summary>
        public static GObject NewObject(PackageItem pi)
        {
            if (_packageItemExtensions.TryGetValue("ui://" + pi.owner.id + pi.id, out Type type)
                || _packageItemExtensions.TryGetValue("ui://" + pi.owner.name + "/" + pi.name, out type))
                return (GObject)Activator.CreateInstance(type);
            if (pi.type != "component") return NewObject(ObjectTypeOf(pi.type));
            switch (pi.extension)
            {
                case "Button": return new GButton();
                case "Label": return new GLabel();
                case "ProgressBar": return new GProgressBar();
                default: return new GComponent();
            }
        }

        public static GObject NewObject(ObjectType type)
        {
            switch (type)
            {
                case ObjectType.Image: return new GImage();
                case ObjectType.MovieClip: return new GMovieClip();
                case ObjectType.Graph: return new GGraph();
                case ObjectType.Loader: return new GLoader();
                case ObjectType.Group: return new GGroup();
                case ObjectType.Text: return new GTextField();
                case ObjectType.RichText: return new GRichTextField();
                case ObjectType.InputText: return new GTextInput();
                case ObjectType.List: return new GList();
                case ObjectType.Label: return new GLabel();
                case ObjectType.Button: return new GButton();
                default: return new GComponent();
            }
        }

        /// <summary>The kind an element name of the package description stands for.</summary>
        internal static ObjectType ObjectTypeOf(string elementName)
        {
            switch (elementName)
            {
                case "image": return ObjectType.Image;
                case "movieclip": return ObjectType.MovieClip;
                case "graph": return ObjectType.Graph;
                case "loader": return ObjectType.Loader;
                case "group": return ObjectType.Group;
                case "text": return ObjectType.Text;
                case "richtext": return ObjectType.RichText;
                case "input": return ObjectType.InputText;
                case "list": return ObjectType.List;
                case "label": return ObjectType.Label;
                case "button": return ObjectType.Button;
                default: return ObjectType.Component;
            }
        }
    }
}
