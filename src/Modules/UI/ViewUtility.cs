using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using System.Collections.Generic;
using Modules.UI;

namespace Modules.UI
{
    public class ViewUtility
    {

        /// <summary>
        /// This method returns a list of all views in the project.
        /// </summary>
        /// <returns>A list of all the view the project has.</returns>
        public static IList GetScreensTypes()
        {
            // Element 0 is always null, a "none" choice, so callers get at least one item even
            // when no screens are found.
            var result = new List<Type>
            {
                null
            };

            // Skips the assembly named "Accessibility" when scanning.
            var validAssemblies = AppDomain.CurrentDomain
                .GetAssemblies()
                .Where(assembly => assembly.GetName().Name != "Accessibility");

            foreach (var assembly in validAssemblies)
            {
                // ScreenView itself is excluded by name, so any type that merely shares the name
                // ScreenView is dropped too.
                result.AddRange(assembly.GetTypes()
                    .Where(x => typeof(ScreenView).IsAssignableFrom(x))
                    .Where(x => x.Name != typeof(ScreenView).Name)
                    .ToList());
            }

            return result;
        }
   

        /// <summary>
        /// This method returns the names of all views in the project.
        /// </summary>
        /// <returns>A list of the names of all the views the project has.</returns>
        public static IList GetScreenTypesAsStrings(bool useAssemblyQualifiedName = true)
        {
            // Index 0 is null, matching GetScreensTypes.
            var result = new List<string>
            {
                null
            };

            var validAssemblies = AppDomain.CurrentDomain
                .GetAssemblies()
                .Where(assembly => assembly.GetName().Name != "Accessibility");

            foreach (var assembly in validAssemblies)
            {
                // Assemblies whose full name contains "Firebase." or "Google." are skipped here
                // but not in the other two methods, so their counts can differ.
                var isFirebaseAssembly = assembly.FullName.Contains("Firebase.") || assembly.FullName.Contains("Google.");
                if(isFirebaseAssembly)
                {
                    continue;
                }

                // Assembly-qualified names are the default; pass false for short names.
                result.AddRange(assembly.GetTypes()
                    .Where(x => typeof(ScreenView).IsAssignableFrom(x))
                    .Where(x => x.Name != typeof(ScreenView).Name)
                    .Select(x => useAssemblyQualifiedName ? x.AssemblyQualifiedName : x.Name)
                    .ToList());
                   
            }

            return result;
        }
        
        /// <summary>
        /// Query that looks throughout all loaded assemblies to get a list of all types inheriting from the passed type.
        /// </summary>
        /// <param name="baseScreenType">The screen type to check for</param>
        public static IList GetScreenTypeInheritingFrom(Type baseScreenType)
        {
            //Start with None as default
            var result = new List<Type>
            {
                null
            };

            //Check if passed type is a screen type
            if(typeof(ScreenView).IsAssignableFrom(baseScreenType))
            {
                // Unlike the other methods, baseScreenType itself is included because
                // IsAssignableFrom is true for the type itself.
                var validAssemblies = AppDomain.CurrentDomain
                   .GetAssemblies()
                   .Where(assembly => assembly.GetName().Name != "Accessibility");

                //Look for screens inheriting the baseScreen type
                foreach (var assembly in validAssemblies)
                {
                    result.AddRange(assembly.GetTypes()
                        .Where(x => baseScreenType.IsAssignableFrom(x))
                        .ToList());
                }
            }
            else
            {
                // An invalid type still returns the list with only the null entry.
                Debug.LogError("You need to pass a valid screen type that inherits from View");
            }

            return result;
        }

    }
}
