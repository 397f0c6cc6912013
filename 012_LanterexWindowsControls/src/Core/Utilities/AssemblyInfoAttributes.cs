using System;
using System.Reflection;

namespace Lanterex.Windows.Controls.Core.Utilities
{
   internal static class AssemblyInfoAttributes
   {
      #region Variables
      private static readonly Assembly _Assembly;
      private static readonly AssemblyTitleAttribute _Title;
      private static readonly AssemblyCompanyAttribute _Company;
      private static readonly AssemblyCopyrightAttribute _Copyright;
      private static readonly AssemblyProductAttribute _Product;
      private static readonly AssemblyDescriptionAttribute _Description;
      private static readonly AssemblyConfigurationAttribute _Configuration;
      private static Version _Version;
      #endregion


      #region Properties
      public static string Title { get; private set; }
      public static string CompanyName { get; private set; }
      public static string Configuration { get; private set; }
      public static string Description { get; private set; }
      public static string Copyright { get; private set; }
      public static string ProductName { get; private set; }
      public static string Version { get; private set; }
      #endregion


      #region Constructor
      static AssemblyInfoAttributes()
      {
         // The empty catch below keeps the values already set and leaves the rest as empty
         // strings. This keeps the type usable instead of throwing TypeInitializationException on
         // every access.
         try
         {
            // Set first so that every property already holds a string if a later step throws.
            Title = string.Empty;
            CompanyName = string.Empty;
            Copyright = string.Empty;
            ProductName = string.Empty;
            Version = string.Empty;
            Description = string.Empty;
            Configuration = string.Empty;

            // GetEntryAssembly returns null when the process has no managed entry assembly; every
            // property then stays empty.
            _Assembly = Assembly.GetEntryAssembly();

            if (_Assembly != null)
            {
               // false means inherited attributes are not searched, and the exact type comparison
               // below means derived attribute types are not matched.
               foreach (var attribute in _Assembly.GetCustomAttributes(false))
               {
                  var typeOfAttribute = attribute.GetType();
                  if (typeOfAttribute == typeof(AssemblyTitleAttribute))
                  {
                     _Title = (AssemblyTitleAttribute)attribute;
                  }
                  if (typeOfAttribute == typeof(AssemblyCompanyAttribute))
                  {
                     _Company = (AssemblyCompanyAttribute)attribute;
                  }
                  if (typeOfAttribute == typeof(AssemblyCopyrightAttribute))
                  {
                     _Copyright = (AssemblyCopyrightAttribute)attribute;
                  }
                  if (typeOfAttribute == typeof(AssemblyProductAttribute))
                  {
                     _Product = (AssemblyProductAttribute)attribute;
                  }
                  if (typeOfAttribute == typeof(AssemblyDescriptionAttribute))
                  {
                     _Description = (AssemblyDescriptionAttribute)attribute;
                  }
                  if (typeOfAttribute == typeof(AssemblyConfigurationAttribute))
                  {
                     _Configuration = (AssemblyConfigurationAttribute)attribute;
                  }
               }

               // The version comes from the assembly name rather than from an attribute.
               _Version = _Assembly.GetName().Version;
            }

            // These copies run outside the null check, but every field is still null when no
            // assembly was found, so nothing changes in that case.
            if (_Title != null)
            {
               Title = _Title.Title;
            }
            if (_Company != null)
            {
               CompanyName = _Company.Company;
            }
            if (_Copyright != null)
            {
               Copyright = _Copyright.Copyright;
            }
            if (_Product != null)
            {
               ProductName = _Product.Product;
            }
            if (_Version != null)
            {
               Version = _Version.ToString();
            }
            if (_Description != null)
            {
               Description = _Description.Description;
            }
            if (_Configuration != null)
            {
               Configuration = _Configuration.Configuration;
            }
         }
         catch { }
      }
      #endregion
   }
}
