/*
 * Keeps a map from project ID to node ID and stores it as key=value lines under the "[Selected
 * Nodes]" section of the settings file. The indexer sets a modified flag, and SaveModified uses it
 * to skip the write when nothing changed.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ShareBookmark
{
	//
	//	ノードのID保存クラス
	//
	public class SelNodes : Dictionary<string,string>
	{
		const char DELIM = '=';

		bool _bModified = false;

		private string SECTION = "[Selected Nodes]";

		public SelNodes()
		{
		}

		//	[]は雛形機能を呼ぶので自分で定義してやらないとアカン
		public new string this[string key]
		{
			// A missing key gives "" instead of throwing.
			get
			{
				try
				{
					return base[key];
				}
				catch(KeyNotFoundException)
				{
					return "";
				}
			}
			set
			{
				base[key] = value;
				_bModified = true;
			}
		}

		public void Load()
		{
			try
			{
				this.Clear();
				this._bModified = false; 

				bool bSect = false;
				FileInfo fi = new FileInfo( Utils.SETTINGS_FILENAME );
				if( fi.Exists )
				{
					using( StreamReader sr = new StreamReader( fi.FullName ) )
					{
						string kw;
						// Reading stops at end of file or at the first empty line, even inside the
						// section.
						while( (kw=sr.ReadLine()) != null && kw.Length > 0 )
						{
							if( !bSect )
							{
								if( kw == SECTION )
								{
									bSect = true;
								}
							}
							else
							{
								//	他のセクションが来たら抜ける
								if( 0 <= kw.IndexOf("[") &&
									0 <= kw.IndexOf("]") )
								{
									// Any later line containing both brackets ends the section.
									break;
								}
								//	パースする
								int n = kw.IndexOf( DELIM );
								// Lines without '=' are skipped; the split is at the first '=', so
								// "a=b=c" gives key "a" and value "b=c".
								if( 0 <= n )
								{
									string left     = kw.Substring( 0, n );
									string right    = kw.Substring( n+1 );
									// This goes through the indexer, so loading any entry leaves
									// the map marked as modified.
									this[left] = right;
								}
							}
						}
					}
				}
			}
			catch
			{
			}
		}
		public void Save()
		{
			// Errors are swallowed; if the write fails, _bModified stays set and SaveModified
			// tries again later.
			try
			{
				FileInfo fi = new FileInfo( Utils.SETTINGS_FILENAME );
				// The writer overwrites the file, so the file ends up holding only this section.
				using( StreamWriter sw = new StreamWriter( fi.FullName ) )
				{
					sw.WriteLine( SECTION );

					Dictionary<string,string>.Enumerator e = this.GetEnumerator();
					while( e.MoveNext() )
					{
						string kw = e.Current.Key + DELIM;
						kw += e.Current.Value;
						sw.WriteLine( kw );
					}
				}
				_bModified = false; 
			}
			catch
			{
			}
		}
		public void SaveModified()
		{
			if( _bModified )
				Save();
		}
	}
}
