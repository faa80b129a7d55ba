/*
 * Sorts a camera's aspect into the nearest of three stored ratios and keeps the result in a static
 * field that the whole app reads through CurrentAspectRatio.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{	public class AspectRatioUtility

    {

	    public enum EAspectRatio
	    {
		    AspectOthers,
		    Aspect4by3,
		    Aspect16by9,
		    Aspect18_5by9,
	    }

        private static EAspectRatio currentAspectRatio;

        /// <summary>
        /// The stored values are below 1, so only an aspect near or below 1 falls close to them.
        /// </summary>
        private static Dictionary<EAspectRatio, float> aspectRatios = new Dictionary<EAspectRatio, float>()
        {
            {EAspectRatio.Aspect4by3, 0.750f},
	        {EAspectRatio.Aspect16by9, 0.563f},
	        {EAspectRatio.Aspect18_5by9, 0.486f},
        };

        public static EAspectRatio CurrentAspectRatio => currentAspectRatio;

        public static void DetectRatio(Camera camera)
        {
	        float wantedAspectRatio = camera.aspect;
	        float closestRatio = 1000f;
	        EAspectRatio closestAspectRatio = EAspectRatio.AspectOthers;

	        foreach (var aspectRatio in aspectRatios)
	        {
		        // closestRatio starts at 1000, so the first entry always wins. For aspect 0.5 the
		        // distances are 0.25, 0.063 and 0.014, which picks Aspect18_5by9. A tie keeps the
		        // earlier entry because the test is strict.
		        if (Math.Abs(aspectRatio.Value - wantedAspectRatio) < Math.Abs(wantedAspectRatio - closestRatio))
		        {
			        closestRatio = aspectRatio.Value;
			        closestAspectRatio = aspectRatio.Key;
		        }
	        }

	        currentAspectRatio = closestAspectRatio;
        }
    }
}
