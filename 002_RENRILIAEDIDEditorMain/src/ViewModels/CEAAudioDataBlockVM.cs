/*
 * Turns a CEA audio data block model into view models for its short audio descriptors, and then
 * into indented report rows. InitializeShortAudioDescriptors tests each descriptor against a chain
 * of interface casts and wraps it in a matching view model. ShortAudioDescriptorsVM builds that
 * list on first read and caches it. GenerateReportRowContent walks the cached list and picks a row
 * layout from each view model's runtime type. The two type chains must be kept in step, because a
 * view model kind that no report branch matches adds no rows.
 */
using System;
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    /// <summary>
    /// Implements IReportRowContent so the block can add its own section to a report. The model
    /// reference is set once in the constructor and never replaced.
    /// </summary>
    public class CEAAudioDataBlockVM : ViewModel, ICEAAudioDataBlockVM, IReportRowContent
    {
        /// <summary>
        /// Source model. It should be non-null: it is stored without a check and first dereferenced
        /// when ShortAudioDescriptorsVM is first read.
        /// </summary>
        private readonly ICEAAudioDataBlock _audioDataBlock;

        /// <summary>
        /// Cache for the descriptor view models. It stays null until ShortAudioDescriptorsVM is
        /// first read and is kept after that, so later changes to the model's descriptor collection
        /// are not reflected.
        /// </summary>
        private IList<ICEAShortAudioDescriptorVM> _shortAudioDescriptorsVM;
        #region Constructors

        /// <summary>
        /// Header text comes from the default resource locator instance passed to the base class.
        /// </summary>
        public CEAAudioDataBlockVM(ICEAAudioDataBlock audioDataBlock)
            : base(ResourceLocatorDefault.Instance)
        {
            _audioDataBlock = audioDataBlock;
        }

        #endregion

        public IList<ICEAShortAudioDescriptorVM> ShortAudioDescriptorsVM 
        {  get
           {return _shortAudioDescriptorsVM ?? (_shortAudioDescriptorsVM = InitializeShortAudioDescriptors());}
        }

        /// <summary>
        /// Rows come in a fixed order. First a header title, then for each descriptor one level-1
        /// row of format, maximum channels, format-specific data and frequencies. For some kinds,
        /// labelled level-2 rows follow, and a blank title row closes the section. An empty
        /// descriptor list yields just the two title rows.
        /// </summary>
        public IList<IReportRowVM> GenerateReportRowContent()
        {
            var reportRowVMs = new List<IReportRowVM>();

            reportRowVMs.Add(new TitleIndentedVM(SectionHeader));
            // Each branch ends with continue, so only the first matching type is reported. A view
            // model that is an instance of several tested types is handled by the earliest branch,
            // which makes the order of these tests significant.
            foreach (var shortAudioDescriptorVM in ShortAudioDescriptorsVM)
            {
                CEAShortAudioDescriptorLpcmVM c1 = shortAudioDescriptorVM as CEAShortAudioDescriptorLpcmVM;
                if (c1 != null)
                {
                    reportRowVMs.Add(new RowWith4ColumnsLevel1IndentVM(c1.AudioFormat, c1.MaximumChannels,
                        c1.AudioFormatSpecificData, c1.SupportedFrequencies));
                    continue;
                }

                CEAShortAudioDescriptor2To8VM c2To8 = shortAudioDescriptorVM as CEAShortAudioDescriptor2To8VM;
                if (c2To8 != null)
                {
                    reportRowVMs.Add(new RowWith4ColumnsLevel1IndentVM(c2To8.AudioFormat, c2To8.MaximumChannels,
                        c2To8.AudioFormatSpecificData, c2To8.SupportedFrequencies));
                    continue;
                }

                CEAShortAudioDescriptor10VM c10 = shortAudioDescriptorVM as CEAShortAudioDescriptor10VM;
                if (c10 != null)
                {
                    // For this kind the format-specific column is left blank, and the content is
                    // shown instead as two labelled level-2 rows below it.
                    reportRowVMs.Add(new RowWith4ColumnsLevel1IndentVM(shortAudioDescriptorVM.AudioFormat, shortAudioDescriptorVM.MaximumChannels,"", shortAudioDescriptorVM.SupportedFrequencies));
                    // Each level-2 row pairs a label, given a trailing colon by the format string,
                    // with a value read from the view model.
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(String.Format("{0}:", c10.DoblyAtmosLabel),c10.DolbyAtmos_Supported));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(String.Format("{0}:", c10.ACMOD28Label), c10.ACMOD28_Supported));
                    continue;
                }

                CEAShortAudioDescriptor11VM c11 = shortAudioDescriptorVM as CEAShortAudioDescriptor11VM;
                if (c11 != null)
                {
                    // Same layout as the previous branch: a blank format-specific column followed
                    // by two labelled rows.
                    reportRowVMs.Add(new RowWith4ColumnsLevel1IndentVM(c11.AudioFormat, c11.MaximumChannels, "", c11.SupportedFrequencies));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(String.Format("{0}:", c11.DTSHDMALabel), c11.DTS_HD_Master_Audio));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(String.Format("{0}:", c11.DTSXLabel), c11.DTS_X));
                    continue;
                }

                CEAShortAudioDescriptor12VM c12 = shortAudioDescriptorVM as CEAShortAudioDescriptor12VM;
                if(c12 != null)
                {
                    // Also leaves the format-specific column blank, with two labelled rows added
                    // after it.
                    reportRowVMs.Add(new RowWith4ColumnsLevel1IndentVM(c12.AudioFormat, c12.MaximumChannels, "", c12.SupportedFrequencies));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(String.Format("{0}:", c12.DoblyAtmosLabel), c12.DolbyAtmos_Supported));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(String.Format("{0}:", c12.EMDFHashCalcLabel), c12.EMDFHashCalculation_Optional));
                    continue;
                }

                CEAShortAudioDescriptor9To13VM c913 = shortAudioDescriptorVM as CEAShortAudioDescriptor9To13VM;
                if (c913 != null)
                {
                    // If a 10, 11 or 12 view model were also of this type, one of the earlier
                    // branches would already have handled it and skipped this one.
                    reportRowVMs.Add(new RowWith4ColumnsLevel1IndentVM(c913.AudioFormat, c913.MaximumChannels,
                        c913.AudioFormatSpecificData, c913.SupportedFrequencies));
                    continue;
                }

                CEAShortAudioDescriptor14VM c14 = shortAudioDescriptorVM as CEAShortAudioDescriptor14VM;
                if (c14 != null)
                {
                    reportRowVMs.Add(new RowWith4ColumnsLevel1IndentVM(c14.AudioFormat, c14.MaximumChannels,
                        c14.AudioFormatSpecificData, c14.SupportedFrequencies));
                    continue;
                }

                // The extension-specific format-15 kinds are tested before the plain
                // CEAShortAudioDescriptor15VM at the end. This lets each add its extra labelled
                // rows: two here, and three for extensions 8 and 10.
                CEAShortAudioDescriptor15Cxt4VM c15Cxt4 = shortAudioDescriptorVM as CEAShortAudioDescriptor15Cxt4VM;
                if (c15Cxt4 != null)
                {
                    reportRowVMs.Add(new RowWith4ColumnsLevel1IndentVM(c15Cxt4.AudioFormat, c15Cxt4.MaximumChannels,
                        c15Cxt4.AudioFormatSpecificData, c15Cxt4.SupportedFrequencies));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(
                        String.Format("{0}:", c15Cxt4._1024tlLabel), c15Cxt4.ISupportedDisplay1024Samples));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(
                        String.Format("{0}:", c15Cxt4._960tllLabel), c15Cxt4.IsSupported960Samples));
                    continue;
                }

                CEAShortAudioDescriptor15Cxt5VM c15Cxt5 = shortAudioDescriptorVM as CEAShortAudioDescriptor15Cxt5VM;
                if (c15Cxt5 != null)
                {
                    reportRowVMs.Add(new RowWith4ColumnsLevel1IndentVM(c15Cxt5.AudioFormat, c15Cxt5.MaximumChannels,
                        c15Cxt5.AudioFormatSpecificData, c15Cxt5.SupportedFrequencies));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(
                        String.Format("{0}:", c15Cxt5._1024tlLabel), c15Cxt5.IsSupportedDisplay1024Samples));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(
                        String.Format("{0}:", c15Cxt5._960tllLabel), c15Cxt5.IsSupportedDisplay960Samples));
                    continue;
                }

                CEAShortAudioDescriptor15Cxt6VM c15Cxt6 = shortAudioDescriptorVM as CEAShortAudioDescriptor15Cxt6VM;
                if (c15Cxt6 != null)
                {
                    reportRowVMs.Add(new RowWith4ColumnsLevel1IndentVM(c15Cxt6.AudioFormat, c15Cxt6.MaximumChannels,
                        c15Cxt6.AudioFormatSpecificData, c15Cxt6.SupportedFrequencies));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(
                        String.Format("{0}:", c15Cxt6._1024tlLabel), c15Cxt6.IsSupportedDisplay1024Samples));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(
                        String.Format("{0}:", c15Cxt6._960tllLabel), c15Cxt6.IsSupported960Samples));
                    continue;
                }

                CEAShortAudioDescriptor15Cxt8VM c15Cxt8 = shortAudioDescriptorVM as CEAShortAudioDescriptor15Cxt8VM;
                if (c15Cxt8 != null)
                {
                    reportRowVMs.Add(new RowWith4ColumnsLevel1IndentVM(c15Cxt8.AudioFormat, c15Cxt8.MaximumChannels,
                        c15Cxt8.AudioFormatSpecificData, c15Cxt8.SupportedFrequencies));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(
                        String.Format("{0}:", c15Cxt8._1024tlLabel), c15Cxt8.IsSupportedDisplay1024Samples));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(
                        String.Format("{0}:", c15Cxt8._960tllLabel), c15Cxt8.IsSupportedDisplay960Samples));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(
                        String.Format("{0}:", c15Cxt8.MPSlLabel), c15Cxt8.IsSupportedMPS));
                    continue;
                }

                CEAShortAudioDescriptor15Cxt10VM c15Cxt10 = shortAudioDescriptorVM as CEAShortAudioDescriptor15Cxt10VM;
                if(c15Cxt10 != null)
                {
                    reportRowVMs.Add(new RowWith4ColumnsLevel1IndentVM(c15Cxt10.AudioFormat, c15Cxt10.MaximumChannels,
                        c15Cxt10.AudioFormatSpecificData, c15Cxt10.SupportedFrequencies));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(
                        String.Format("{0}:", c15Cxt10._1024tlLabel), c15Cxt10.IsSupportedDisplay1024Samples));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(
                        String.Format("{0}:", c15Cxt10._960tllLabel), c15Cxt10.IsSupportedDisplay960Samples));
                    reportRowVMs.Add(new RowWith2ColumnsLevel2IndentVM(
                        String.Format("{0}:", c15Cxt10.MPSlLabel), c15Cxt10.IsSupportedDisplayMPS));
                    continue;
                }

                // Fallback for format-15 view models not matched above. Any other view model that
                // reaches this point adds no rows, including those built for extensions 7, 11, 12
                // and 13 unless they are also of this type.
                CEAShortAudioDescriptor15VM c15 = shortAudioDescriptorVM as CEAShortAudioDescriptor15VM;
                if (c15 != null)
                {
                    reportRowVMs.Add(new RowWith4ColumnsLevel1IndentVM(c15.AudioFormat, c15.MaximumChannels,
                        c15.AudioFormatSpecificData, c15.SupportedFrequencies));
                }
            }
            // The empty title row closes the section, as in the other report sections.
            reportRowVMs.Add(new TitleIndentedVM(string.Empty));
            return reportRowVMs;
        }

        /// <summary>
        /// Builds view models for each entry's Value in the model's descriptor collection, keeping
        /// the collection's order. A null collection gives an empty list, which the cache then
        /// keeps. The interface tests are independent ifs, so an object that implements several of
        /// these interfaces gets one view model per match, and one that implements none is skipped.
        /// </summary>
        private IList<ICEAShortAudioDescriptorVM> InitializeShortAudioDescriptors()
        {
            var shortAudioDescriptors = new List<ICEAShortAudioDescriptorVM>();
            if(_audioDataBlock.ShortAudioDescriptors == null)
                return shortAudioDescriptors;
            foreach (var audioDesc in _audioDataBlock.ShortAudioDescriptors)
			{
                var lpcmDesc = audioDesc.Value as ICEAShortAudioDescriptorLPCM;
                if (lpcmDesc != null)
                {
                    var audioDescVM = new CEAShortAudioDescriptorLpcmVM(lpcmDesc);
                    shortAudioDescriptors.Add(audioDescVM);
                }

                var c2To8 = audioDesc.Value as ICEAShortAudioDescriptor2To8;
                if (c2To8 != null)
                {
                    var audioCESDescVM2To8 = new CEAShortAudioDescriptor2To8VM(c2To8);
                    shortAudioDescriptors.Add(audioCESDescVM2To8);
                }

                var C10 = audioDesc.Value as ICEAShortAudioDescriptor10;
                if (C10 != null)
                {
                    var audioCESShortDescVM10 = new CEAShortAudioDescriptor10VM(C10);
                    shortAudioDescriptors.Add(audioCESShortDescVM10);
                }

                var c11 = audioDesc.Value as ICEAShortAudioDescriptor11;
                if (c11 != null)
                {
                    var audioCESDescVM11 = new CEAShortAudioDescriptor11VM(c11);
                    shortAudioDescriptors.Add(audioCESDescVM11);
                }

                var c12 = audioDesc.Value as ICEAShortAudioDescriptor12;
                if (c12 != null)
                {
                    var audioCESDescVM12 = new CEAShortAudioDescriptor12VM(c12);
                    shortAudioDescriptors.Add(audioCESDescVM12);
                    
                }

                var c913 = audioDesc.Value as ICEAShortAudioDescriptor9To13;
                if (c913 != null)
                {
                    var audioCESDescVM913 = new CEAShortAudioDescriptor9To13VM(c913);
                    shortAudioDescriptors.Add(audioCESDescVM913);
                }

                var c14 = audioDesc.Value as ICEAShortAudioDescriptor14;
                if (c14 != null)
                {
                    var audioCESDescVM14 = new CEAShortAudioDescriptor14VM(c14);
                    shortAudioDescriptors.Add(audioCESDescVM14);
                }

                var c15 = audioDesc.Value as ICEAShortAudioDescriptor15;
                if (c15 != null)
                {
                
                    // For format 15, the extension code chooses the concrete view model. Codes 4,
                    // 5, 6, 7, 8, 10, 11, 12 and 13 each need the object to also implement the
                    // matching extension interface, or no format-15 view model is added. Any other
                    // code, for example 9 or 0, goes to default.
                    switch (c15.AudioFormatCodeExtension)
                    {
                        case 4:
                            var c15Cxt4 = audioDesc.Value as ICEAShortAudioDescriptor15Cxt4;
                            // Here continue applies to the enclosing foreach, not the switch.
                            // Because the switch is the last step of the loop body, it only skips
                            // adding this view model.
                            if (c15Cxt4 == null) continue;
                            var audioCESDescVM15Cxt4 = new CEAShortAudioDescriptor15Cxt4VM(c15Cxt4);
                            shortAudioDescriptors.Add(audioCESDescVM15Cxt4);
                            break;
                        case 5:
                            var c15Cxt5 = audioDesc.Value as ICEAShortAudioDescriptor15Cxt5;
                            if (c15Cxt5 == null) continue;
                            var audioCESDescVM15Cxt5 = new CEAShortAudioDescriptor15Cxt5VM(c15Cxt5);
                            shortAudioDescriptors.Add(audioCESDescVM15Cxt5);
                            break;
                        case 6:
                            var c15Cxt6 = audioDesc.Value as ICEAShortAudioDescriptor15Cxt6;
                            if (c15Cxt6 == null) continue;
                            var audioCESDescVM15Cxt6 = new CEAShortAudioDescriptor15Cxt6VM(c15Cxt6);
                            shortAudioDescriptors.Add(audioCESDescVM15Cxt6);
                            break;
                        case 7:
                            var c15Cxt7 = audioDesc.Value as ICEAShortAudioDescriptor15Cxt7;
                            if (c15Cxt7 == null) continue;
                            var audioCESDescVM15Cxt7 = new CEAShortAudioDescriptor15Cxt7VM(c15Cxt7);
                            shortAudioDescriptors.Add(audioCESDescVM15Cxt7);
                            break;
                        case 8:
                            var c15Cxt8 = audioDesc.Value as ICEAShortAudioDescriptor15Cxt8;
                            if (c15Cxt8 == null) continue;
                            var audioCESDescVM15Cxt8 = new CEAShortAudioDescriptor15Cxt8VM(c15Cxt8);
                            shortAudioDescriptors.Add(audioCESDescVM15Cxt8);
                            break;
                        case 10:
                            var c15Cxt10 = audioDesc.Value as ICEAShortAudioDescriptor15Cxt10;
                            if (c15Cxt10 == null) continue;
                            var audioCESDescVM15Cxt10 = new CEAShortAudioDescriptor15Cxt10VM(c15Cxt10);
                            shortAudioDescriptors.Add(audioCESDescVM15Cxt10);
                            break;
                        case 11:
                            var c15Cxt11 = audioDesc.Value as ICEAShortAudioDescriptor15Cxt11;
                            if (c15Cxt11 == null) continue;
                            var audioCESDescVM15Cxt11 = new CEAShortAudioDescriptor15Cxt11VM(c15Cxt11);
                            shortAudioDescriptors.Add(audioCESDescVM15Cxt11);
                            break;
                        case 12:
                            var c15Cxt12 = audioDesc.Value as ICEAShortAudioDescriptor15Cxt12;
                            if (c15Cxt12 == null) continue;
                            var audioCESDescVM15Cxt12 = new CEAShortAudioDescriptor15Cxt12VM(c15Cxt12);
                            shortAudioDescriptors.Add(audioCESDescVM15Cxt12);
                            break;
                        case 13:
                            var c15Cxt13 = audioDesc.Value as ICEAShortAudioDescriptor15Cxt13;
                            if (c15Cxt13 == null) continue;
                            var audioCESDescVM15Cxt13 = new CEAShortAudioDescriptor15Cxt13VM(c15Cxt13);
                            shortAudioDescriptors.Add(audioCESDescVM15Cxt13);
                            break;
                        default:
                            // No further cast is needed here, since c15 already has the type this
                            // constructor accepts.
                            var audioCESDescVM15 = new CEAShortAudioDescriptor15VM(c15);
                            shortAudioDescriptors.Add(audioCESDescVM15);
                            break;
                    }
                }
            }
            return shortAudioDescriptors;
        }



        /// <summary>
        /// Looked up through the resource locator on every read, so the header reflects whatever
        /// the locator returns when the report is built.
        /// </summary>
        private string SectionHeader { get { return ResourceLocator.GetResourceString("Fixed_AudioDataBlockSectionHeader"); } }
    }
}
