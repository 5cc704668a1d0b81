/*
 * Stand-in for the host application's common services (RentaZo.Common): the activation check,
 * the resource manager, shared icons and the user's application data.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace RentaZo.Common
{
	public static class ActivationHandler
	{
		/// <summary>Nothing here is activated: the check always refuses.</summary>
		public static void CheckAuthCode(int code)
		{
			throw new InvalidOperationException("This product is not activated (code " + code + ").");
		}
	}

	public class RentaZoResourceManager
	{
		public static readonly RentaZoResourceManager Instance = new RentaZoResourceManager();

		/// <summary>The string <paramref name="name"/> from the assembly's Properties.Resources.</summary>
		public string GetString(Assembly assembly, string name)
		{
			return new ResourceManager(assembly.GetName().Name + ".Properties.Resources", assembly).GetString(name);
		}
	}

	public static class Resources
	{
		public static readonly Icon PropertiesIcon = BlankIcon();

		internal static Icon BlankIcon()
		{
			using (Bitmap bitmap = new Bitmap(16, 16))
				return Icon.FromHandle(bitmap.GetHicon());
		}
	}

	public class UserApplicationData
	{
		public static readonly UserApplicationData Instance = new UserApplicationData();

		public string LocalizationControlLayerName = "Basic";
	}
}
