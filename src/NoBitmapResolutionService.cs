/*
 * Resolves type names for a design surface through Type.GetType, treating names that start with
 * "System.Drawing.Bitmap" specially in the two-argument lookup. The public overload maps them to
 * object, while the explicit interface version returns null, so the result depends on whether the
 * caller holds the class or the interface. The GetAssembly overloads load the named assembly.
 */
using System;
using System.ComponentModel.Design;
using System.Reflection;

namespace RentaZo.Localization
{
	internal class NoBitmapResolutionService : System.ComponentModel.Design.ITypeResolutionService
	{
		// класс, который является фильтром определений типов, отсеивает определение типа Bitmap
		// возвращать объект типа Bitmap невозможно в силу отсутствия пути в кодовой базе
		// необходимо, так как по умолчанию ресурсы .resx, используемых окон содержат Bitmap объекты
		// при попытке его загрузить произойдет ошибка
		public Assembly GetAssembly(AssemblyName name, bool throwOnError)
		{
			return Assembly.Load(name);
		}

		public Assembly GetAssembly(AssemblyName name)
		{
			return Assembly.Load(name);
		}

		public string GetPathOfAssembly(AssemblyName name)
		{
			return name.CodeBase;
		}

		public Type GetType(string name, bool throwOnError, bool ignoreCase)
		{
			return Type.GetType(name, throwOnError, ignoreCase);
		}

		public Type GetType(string name, bool throwOnError)
		{
			if (name.StartsWith("System.Drawing.Bitmap"))
				return typeof(object);
			return Type.GetType(name, throwOnError);
		}

		public Type GetType(string name)
		{
			return Type.GetType(name);
		}

		public void ReferenceAssembly(AssemblyName name)
		{
		}

		/// <summary>
		/// Designer code calling through ITypeResolutionService reaches this version, not the
		/// public overload above; the prefix check is case-sensitive.
		/// </summary>
		Type ITypeResolutionService.GetType(string name, bool throwOnError)
		{
			if (name.StartsWith("System.Drawing.Bitmap"))
				return null;
			return Type.GetType(name, throwOnError);
		}
	}
}
