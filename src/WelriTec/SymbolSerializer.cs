/*
 * Converts boards and board items to and from JSON and writes them to a zip board file. Each item
 * is written as an anonymous object with text, font, geometry, ARGB colours and a list of
 * sub-images; the property name Heigh is used on both sides. Unserialize reads back what
 * Serialize(IBoard) writes, including the board origin and size. UnserializeItems reads the
 * "Items" wrapper of SerializeSelected, and UnserializeItem reads the bare one-element array of
 * Serialize(IBoardItem). GetFiles gathers the image paths that saveToFile then copies into the
 * archive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;


using Newtonsoft.Json.Linq;
using System.Drawing;

namespace WelriTec { 
class SymbolSerializer {
	/// <summary>
	/// Writes all board items under "Items", plus the board origin and size as OrigX, OrigY, Width
	/// and Heigh.
	/// </summary>
	public static string Serialize(IBoard board)
	{
		List<Object> items = new List<Object>();
		foreach(IBoardItem item in board.getItems())
		{
			// Colours are stored as ARGB integers; Color.FromArgb turns them back into colours
			// when reading.
			items.Add( new
				{
					Text = item.Text,
					FontName = item.FontName,
					TextHeight = item.TextHeight,
					X = item.X,
					Y = item.Y,
					Width = item.Width,
					Heigh = item.Heigh, 
					FrameWidth = item.FrameWidth,
					CornerRadius = item.CornerRadius,
					BorderColor = item.BorderColor.ToArgb(),
					FillColor = item.FillColor.ToArgb(),
					Images = item.getImages().Select( p => new { Path = p.Path, X = p.X, Y = p.Y, Width = p.Width, Heigh = p.Heigh } )					
				});

		}
        Dictionary<String, Object> tmp = new Dictionary<string, object>();

        tmp["Items"] = items;
        
		tmp["OrigX"] = board.BoardOrigin.X;
		tmp["OrigY"] = board.BoardOrigin.Y;
		tmp["Width"] = board.BoardSize.Width;
		tmp["Heigh"] = board.BoardSize.Height;


		System.Web.Script.Serialization.JavaScriptSerializer jsSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();

		string json = jsSerializer.Serialize(tmp);
        
		return json;
	}
	/// <summary>
	/// Expects a JSON array and reads only its first element, matching the single-item array from
	/// Serialize(IBoardItem); an empty array makes the index throw.
	/// </summary>
	public static IBoardItem UnserializeItem( string desc)
	{
		JArray jsItems = JArray.Parse(desc);

		JObject jsonItem = (JObject)jsItems[0];

		IBoardItem item = new BoardItem();
		item.Text = (string) jsonItem["Text"];
		item.X = (float) jsonItem["X"];
		item.Y = (float) jsonItem["Y"];
		item.Width = (float) jsonItem["Width"];
		item.Heigh= (float) jsonItem["Heigh"];
		item.FrameWidth= (float) jsonItem["FrameWidth"];
		item.CornerRadius = (float) jsonItem["CornerRadius"];

		item.FontName = (string) jsonItem["FontName"];
		item.TextHeight = (float) jsonItem["TextHeight"];
		item.BorderColor = Color.FromArgb((int) jsonItem["BorderColor"] );
		item.FillColor = Color.FromArgb((int) jsonItem["FillColor"]);

		JArray jsonImages = (JArray)jsonItem["Images"];
		for(int j=0;j<jsonImages.Count;j++)
		{
			JObject ji = (JObject)jsonImages[j];

			SubImage o = new SubImage();
			o.Path = (string)ji["Path"];
			o.X = (float)ji["X"];
			o.Y = (float)ji["Y"];
			o.Width = (float)ji["Width"];
			o.Heigh = (float)ji["Heigh"];

			// A sub-image with no path is handed to SetText; any other is added as an image.
			if( o.Path == null)
				item.SetText(o);
			else
				item.addImage(o);

		}
		return item;

	}

	/// <summary>
	/// The item is wrapped in a one-element list, so the output is a JSON array rather than an
	/// object.
	/// </summary>
	public static string Serialize(IBoardItem item)
	{
		List<Object> items = new List<Object>();
        items.Add(new
        {
            Text = item.Text,
            FontName = item.FontName,
            TextHeight = item.TextHeight,
            X = item.X,
            Y = item.Y,
            Width = item.Width,
            Heigh = item.Heigh,
            FrameWidth = item.FrameWidth,
            CornerRadius = item.CornerRadius,
            BorderColor = item.BorderColor.ToArgb(),
            FillColor = item.FillColor.ToArgb(),
            Images = item.getImages().Select(p => new { Path = p.Path, X = p.X, Y = p.Y, Width = p.Width, Heigh = p.Heigh })
        });

		System.Web.Script.Serialization.JavaScriptSerializer jsSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
		return jsSerializer.Serialize(items);
	}
    /// <summary>
    /// Writes only the selected items, wrapped in an object under "Items" with no board geometry,
    /// so UnserializeItems can read it.
    /// </summary>
    public static string SerializeSelected(IBoard board)
    {
        List<Object> items = new List<Object>();
        foreach (IBoardItem item in board.GetSelectedItems())
        {
            items.Add(new
            {
                Text = item.Text,
                FontName = item.FontName,
                TextHeight = item.TextHeight,
                X = item.X,
                Y = item.Y,
                Width = item.Width,
                Heigh = item.Heigh,
                FrameWidth = item.FrameWidth,
                CornerRadius = item.CornerRadius,
                BorderColor = item.BorderColor.ToArgb(),
                FillColor = item.FillColor.ToArgb(),
                Images = item.getImages().Select(p => new { Path = p.Path, X = p.X, Y = p.Y, Width = p.Width, Heigh = p.Heigh })
            });

        }
        Dictionary<String, Object> tmp = new Dictionary<string, object>();

        tmp["Items"] = items;


        System.Web.Script.Serialization.JavaScriptSerializer jsSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();

        string json = jsSerializer.Serialize(tmp);

        return json;
    }

        /// <summary>
        /// Empty and null paths are skipped, and the HashSet removes duplicates; for example, two
        /// items sharing one image path give a single entry.
        /// </summary>
        public static HashSet<string> GetFiles(IBoard board)
        {
            HashSet<string> files = new HashSet<string>();
            foreach (IBoardItem item in board.getItems())
            {
                foreach (string f in item.getImages().Select(a => a.Path))
                    if (f != null && f.Length > 0)
                        files.Add(f);
            }
            return files;
        }
 #region Unserialization

    /// <summary>
    /// Builds fresh items from the "Items" array and leaves the board untouched; the ed argument is
    /// not read.
    /// </summary>
    public static List<IBoardItem> UnserializeItems(IBoard ed, string desc)
    {
         List<IBoardItem> bl = new List<IBoardItem>();
    
		JObject json = JObject.Parse(desc);
		var jsItems = (JArray)json["Items"];
		for (int i = 0; i < jsItems.Count; i++)
		{
			JObject jsonItem = (JObject)jsItems[i];

			IBoardItem item = new BoardItem();
			item.Text = (string)jsonItem["Text"];
			item.X = (float)jsonItem["X"];
			item.Y = (float)jsonItem["Y"];
			item.Width = (float)jsonItem["Width"];
			item.Heigh = (float)jsonItem["Heigh"];
			item.FrameWidth = (float)jsonItem["FrameWidth"];
			item.CornerRadius = (float)jsonItem["CornerRadius"];

			item.FontName = (string)jsonItem["FontName"];
			item.TextHeight = (float)jsonItem["TextHeight"];
			item.BorderColor = Color.FromArgb((int)jsonItem["BorderColor"]);
			item.FillColor = Color.FromArgb((int)jsonItem["FillColor"]);

			JArray jsonImages = (JArray)jsonItem["Images"];
			for (int j = 0; j < jsonImages.Count; j++)
			{
				JObject ji = (JObject)jsonImages[j];

				SubImage o = new SubImage();
				o.Path = (string)ji["Path"];
				o.X = (float)ji["X"];
				o.Y = (float)ji["Y"];
				o.Width = (float)ji["Width"];
				o.Heigh = (float)ji["Heigh"];

				if (o.Path == null)
					item.SetText(o);
				else
					item.addImage(o);
			}
            bl.Add(item);
		}
		return bl;
    }
    /// <summary>
    /// Unlike UnserializeItems, this sets the board origin and size on ed before building the
    /// items. It returns the items and does not add them to the board itself.
    /// </summary>
    public static List<IBoardItem> Unserialize(IBoard ed, string desc)
	{
        List<IBoardItem> bl = new List<IBoardItem>();
    
		JObject json = JObject.Parse(desc);
		var jsItems = (JArray)json["Items"];
		// These keys must be present; a cast of a missing token to float throws.
		ed.BoardOrigin = new PointF((float)json["OrigX"], (float)json["OrigY"]);
		ed.BoardSize = new SizeF((float)json["Width"], (float)json["Heigh"]);
		for (int i = 0; i < jsItems.Count; i++)
		{
			JObject jsonItem = (JObject)jsItems[i];

			IBoardItem item = new BoardItem();
			item.Text = (string)jsonItem["Text"];
			item.FontName = (string)jsonItem["FontName"];
			item.TextHeight = (float)jsonItem["TextHeight"];
			item.X = (float)jsonItem["X"];
			item.Y = (float)jsonItem["Y"];
			item.Width = (float)jsonItem["Width"];
			item.Heigh= (float)jsonItem["Heigh"];
			item.FrameWidth= (float)jsonItem["FrameWidth"];
			item.CornerRadius = (float)jsonItem["CornerRadius"];
			item.BorderColor = Color.FromArgb((int) jsonItem["BorderColor"] );
			item.FillColor = Color.FromArgb((int) jsonItem["FillColor"]);

			JArray jsonImages = (JArray)jsonItem["Images"];
			for(int j=0;j<jsonImages.Count;j++)
			{
				JObject ji = (JObject)jsonImages[j];

				SubImage o = new SubImage();
				o.Path = (string)ji["Path"];
				o.X = (float)ji["X"];
				o.Y = (float)ji["Y"];
				o.Width = (float)ji["Width"];
				o.Heigh = (float)ji["Heigh"];

				if( o.Path == null)
					item.SetText(o);
				else
					item.addImage(o);

			}
            bl.Add(item);

		}

       return bl;
    }
    /// <summary>
    /// Writes the board file: a zip holding the description and a copy of each listed file,
    /// stored under its path, taken from fc where it holds it. Returns whether the file was written.
    /// </summary>
    public static bool saveToFile(string fname, string description, HashSet<string> files, FileContent fc)
    {
        try
        {
            // The zip is created over a new file stream, replacing any existing file at fname.
            using (ZipArchive zip = new ZipArchive(File.Create(fname), ZipArchiveMode.Create))
            {
                // The description goes into the entry named FileContent.DESCRIPTION; each image
                // entry is named after its path.
                using (StreamWriter w = new StreamWriter(zip.CreateEntry(FileContent.DESCRIPTION).Open()))
                    w.Write(description);
                foreach (string f in files)
                    using (Stream s = zip.CreateEntry(f).Open())
                        DataRouter.getInstance().getStream(fc, f).CopyTo(s);
            }
            return true;
        }
        catch (Exception e)
        {
            System.Diagnostics.Trace.WriteLine(e);
            return false;
        }
    }
 #endregion
    }

}
