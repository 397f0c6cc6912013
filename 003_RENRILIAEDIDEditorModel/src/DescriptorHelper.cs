/*
 * Both methods return the first list element whose runtime type is, derives from or implements the
 * given type, or null when nothing matches or the list is empty.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public static class DescriptorHelper
    {
        public static IDescriptor GetDescriptor(IList<IDescriptor> descriptors, Type descriptorType)
        {
            return descriptors.Where(descriptor => descriptorType.IsInstanceOfType(descriptor)).FirstOrDefault();
        }

        public static ICEADataBlock GetDataBlock(IList<ICEADataBlock> dataBlocks, Type dataBlockType)
        {
            return dataBlocks.Where(dataBlock => dataBlockType.IsInstanceOfType(dataBlock)).FirstOrDefault();
        }
    }
}
