namespace jalriNor.Unity
{
	public static class NGUIRes
	{
		/// <summary>
		/// path is the atlas's Resources path and the sprite name joined by a dot:
		/// "UI/all.icon_gold6" shows sprite "icon_gold6" of atlas "all".
		/// </summary>
		public static void SetIcon(UISprite sprite, string path)
		{
			int dot = path.LastIndexOf('.');
			string atlas = path.Substring(0, dot);
			sprite.atlasName = atlas.Substring(atlas.LastIndexOf('/') + 1);
			sprite.spriteName = path.Substring(dot + 1);
		}
	}
}
