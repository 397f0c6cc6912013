/*
 * Orders column items for the resolution column, where each Key must be both an IEDIDResolution
 * and an IEDIDRefreshRates, as the casts require. Missing keys, empty values and missing first
 * refresh rates sort first. Among the rest, HDTV entries come before non-HDTV ones, then the
 * larger width, then the larger height, so the list runs from largest to smallest. Entries with
 * the same size and HDTV flag put progressive before interlaced and then the higher first refresh
 * rate first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Filters;

namespace RENRILIA.EDIDManager.II.VMs.Filters.Sort_Comparers
{
    public class EDIDIIResolutionSortComparer : IComparer<IColumnItem>
    {
        public int Compare(IColumnItem x, IColumnItem y)
        {
            if (x?.Key == null && y?.Key == null)
            {
                return 0;
            }
            if (string.IsNullOrEmpty(x?.Value) && string.IsNullOrEmpty(y?.Value))
            {
                return 0;
            }
            //UI: Display issue for Texts of Video Format, Audio Format and Resolution.
            if (((IEDIDRefreshRates)x?.Key)?.RefreshRates?.FirstOrDefault() == null &&
                ((IEDIDRefreshRates)y?.Key)?.RefreshRates?.FirstOrDefault() == null)
            {
                // Two items that both lack a first refresh rate tie here, even when their sizes
                // differ.
                return 0;
            }
            // The one-sided checks below place an item with no key, then one with no value, then
            // one with no first refresh rate before the other item.
            if (x?.Key == null && y?.Key != null)
            {
                return -1;
            }
            if (x?.Key != null && y?.Key == null)
            {
                return 1;
            }
            if (string.IsNullOrEmpty(x?.Value) && !string.IsNullOrEmpty(y?.Value))
            {
                return -1;
            }
            if (!string.IsNullOrEmpty(x?.Value) && string.IsNullOrEmpty(y?.Value))
            {
                return 1;
            }
            //If one Descriptor is having refresh rate but another one is NOT then assign least value to the one which DOESN'T have
            if (x?.Key is IEDIDRefreshRates xAE && xAE.RefreshRates?.FirstOrDefault() == null && 
                y?.Key is IEDIDRefreshRates yAE &&yAE.RefreshRates?.FirstOrDefault() != null)
            {
                return -1;
            }
            //If one Descriptor is having refresh rate but another one is NOT then assign least value to the one which DOESN'T have
            if (x?.Key is IEDIDRefreshRates xBE && xBE.RefreshRates?.FirstOrDefault() != null &&
                y?.Key is IEDIDRefreshRates yBE && yBE.RefreshRates?.FirstOrDefault() == null)
            {
                return 1;
            }
            // Identical Value text ties, so the size and rate checks below never run for such
            // pairs.
            if (x.Value.Equals(y.Value))
            {
                return 0;
            }
            // Same width, height and HDTV flag: only the scan type and the refresh rate decide.
            if (((IEDIDResolution)x.Key).HorizontalResolution == ((IEDIDResolution)y.Key).HorizontalResolution &&
                ((IEDIDResolution)x.Key).VerticalResolution == ((IEDIDResolution)y.Key).VerticalResolution &&
                ((IEDIDResolution)x.Key).IsHDTVResolution == ((IEDIDResolution)y.Key).IsHDTVResolution)
            {
                if (((IEDIDResolution)x.Key).IsInterlaced == false && ((IEDIDResolution)y.Key).IsInterlaced)
                {
                    return -1;
                }
                if (((IEDIDResolution)x.Key).IsInterlaced && ((IEDIDResolution)y.Key).IsInterlaced == false)
                {
                    return 1;
                }
                // Higher rate first: x at 60 against y at 50 returns -1, so the 60 entry sorts
                // ahead.
                if (((IEDIDRefreshRates)x.Key).RefreshRates.FirstOrDefault() > ((IEDIDRefreshRates)y.Key).RefreshRates.FirstOrDefault())
                {
                    return -1;
                }
                if (((IEDIDRefreshRates)x.Key).RefreshRates.FirstOrDefault() < ((IEDIDRefreshRates)y.Key).RefreshRates.FirstOrDefault())
                {
                    return 1;
                }
                return 0;
            }
            // The sizes differ, or only the HDTV flag does; the branches below put HDTV first,
            // then the larger width, then the larger height.
            if (((IEDIDResolution)x.Key).HorizontalResolution >= ((IEDIDResolution)y.Key).HorizontalResolution)
            {
                if (((IEDIDResolution)x.Key).HorizontalResolution == ((IEDIDResolution)y.Key).HorizontalResolution)
                {
                    // Equal width with x at least as tall: x goes first unless y is HDTV and x is
                    // not; for example 1920x1200 against 1920x1080, both non-HDTV, returns -1.
                    if (((IEDIDResolution)x.Key).VerticalResolution >= ((IEDIDResolution)y.Key).VerticalResolution)
                    {
                        if (((IEDIDResolution)x.Key).IsHDTVResolution == false && ((IEDIDResolution)y.Key).IsHDTVResolution)
                        {
                            return 1;
                        }
                        return -1;
                    }
                    else if (((IEDIDResolution)x.Key).VerticalResolution <= ((IEDIDResolution)y.Key).VerticalResolution)
                    {
                        // x is shorter, so y goes first unless x alone is HDTV.
                        if (((IEDIDResolution)x.Key).IsHDTVResolution && ((IEDIDResolution)y.Key).IsHDTVResolution == false)
                        {
                            return -1;
                        }
                        if (((IEDIDResolution)x.Key).IsHDTVResolution == false && ((IEDIDResolution)y.Key).IsHDTVResolution)
                        {
                            return 1;
                        }
                        return 1;
                    }
                    return 0;
                }
                else
                {
                    // x is wider, but HDTV still outranks width, so a narrower HDTV y sorts before
                    // a wider non-HDTV x.
                    if (((IEDIDResolution)x.Key).IsHDTVResolution && ((IEDIDResolution)y.Key).IsHDTVResolution == false)
                    {
                        return -1;
                    }
                    if (((IEDIDResolution)x.Key).IsHDTVResolution == false && ((IEDIDResolution)y.Key).IsHDTVResolution)
                    {
                        return 1;
                    }
                    return -1;
                }
            }
            // x is narrower, yet it still goes first if it alone is HDTV, so a 1280x720 HDTV entry
            // sorts before a 1920x1080 non-HDTV one.
            if (((IEDIDResolution)x.Key).IsHDTVResolution && ((IEDIDResolution)y.Key).IsHDTVResolution == false)
            {
                return -1;
            }
            return 1;
        }
    }
}
