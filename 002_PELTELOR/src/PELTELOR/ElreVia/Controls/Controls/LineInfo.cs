namespace PELTELOR.ElreVia.Controls.Controls
{
    internal class LineInfo
    {
        private int _nPhysicalLine;
        private int _nOffset;
        private int _nLength;
        private bool _bFirstSubregion;
        private bool _bLastSubregion;
        private bool _bChunksValid;
        private Chunk _chunks;
        private int _nWidth;


        
        public LineInfo()
        {
        
        }
        
        /// <value>
        /// Gets/Sets the physical line number of this subregion
        /// </value>
        public int PhysicalLine 
        {
            get 
            {
                return _nPhysicalLine;
            }
            set 
            {
                _nPhysicalLine = value;
            }
        }
        
        /// <value>
        /// Gets/Sets the starting offset of this subregion in the physical line
        /// </value>
        public int Offset 
        {
            get 
            {
                return _nOffset;
            }
            set 
            {
                _nOffset = value;
            }
        }
        
        /// <value>
        /// Gets/Sets the length of this subregion
        /// </value>
        public int Length 
        {
            get 
            {
                return _nLength;
            }
            set 
            {
                _nLength = value;
            }
        }
        
        /// <value>
        /// Gets/Sets whether this is the first subregion of the line
        /// </value>
        public bool FirstSubregion 
        {
            get 
            {
                return _bFirstSubregion;
            }
            set 
            {
                _bFirstSubregion = value;
            }
        }
        
        /// <value>
        /// Gets/Sets whether this is the last subregion of the line
        /// </value>
        public bool LastSubregion 
        {
            get 
            {
                return _bLastSubregion;
            }
            set 
            {
                _bLastSubregion = value;
            }
        }
        
        /// <value>
        /// Gets/Sets whether the chunk information is valid
        /// </value>
        public bool ChunksValid 
        {
            get 
            {
                return _bChunksValid;
            }
            set 
            {
                _bChunksValid = value;
            }
        }
        
        /// <value>
        /// Gets/Sets the chunks
        /// </value>
        /// <returns>
        /// A reference to a list of <see cref="Chunk" />s
        /// </returns>
        public Chunk Chunks 
        {
            get 
            {
                return _chunks;
            }
            set 
            {
                _chunks = value;
            }
        }

        /// <value>
        /// Gets/Sets the calculated width of the line
        /// </value>
        public int Width
        {
            get
            {
                return _nWidth;
            }
            set
            {
                _nWidth = value;
            }
        }
    }
}
