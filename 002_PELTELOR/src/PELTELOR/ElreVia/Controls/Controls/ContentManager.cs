using System;

namespace PELTELOR.ElreVia.Controls.Controls
{
    internal class ContentManager
    {

        private const int MIN_CAPACITY = 1024;
        private char[] _text = new char[MIN_CAPACITY];
        private int _nGapStart;
        private int _nGapEnd;
        private int _nLength;


        /// <value>
        /// Gets the length of the content
        /// </value>
        public int Length 
        {
            get 
            {
                return _nLength;
            }
        }
        
        /// <summary> 
        /// Returns <paramref name="nLength"/> characters of the content, starting at
        /// position <paramref name="nStart"/>
        /// </summary>
        /// <param name ="nStart">The position to begin copying from</param>
        /// <param name ="nLength">The length of the string to return</param>
        /// <returns>A substring of the content</returns>
        public string GetText(int nStart, int nLength) 
        {
            if (nStart >= _nGapStart) 
            {
                return new string(_text, nStart + _nGapEnd - _nGapStart, nLength);
            } 
            else 
            {
                if (nStart + nLength <= _nGapStart) 
                {
                    return new string(_text, nStart, nLength);
                } 
                else 
                {
                    return new string(_text, nStart, _nGapStart - nStart)
                        + new string(_text, _nGapEnd, nStart + nLength - _nGapStart);
                }
            }
        }

        /// <summary> 
        /// Inserts <paramref name="stText"/> at position <paramref name="nStart"/> into the 
        /// content
        /// </summary>
        /// <param name ="nStart">The position to begin insertion at</param>
        /// <param name ="stText">The string to add</param>
        public void Insert(int nStart, string stText) 
        {
            int nLength = stText.Length;
              
            MoveGapStart(nStart);
            
            if (_nGapEnd - _nGapStart < nLength) 
            {
                EnsureCapacity(_nLength + nLength + MIN_CAPACITY);
                MoveGapEnd(nStart + nLength + MIN_CAPACITY);
            }
            stText.CopyTo(0, _text, nStart, nLength);
            _nGapStart += nLength;

            _nLength += nLength;
            
        }
        
        /// <summary> 
        /// Removes <paramref name="nLength"/> characters from the content, starting at
        /// position <paramref name="nStart"/>
        /// </summary>
        /// <param name ="nStart">The position to begin deleting from</param>
        /// <param name ="nLength">The length of the string to remove</param>
        public void Remove(int nStart, int nLength) 
        {
            MoveGapStart(nStart);
            _nGapEnd += nLength;
            _nLength -= nLength;
        }
        
        /// <summary>
        /// See insert ...
        /// </summary>
        private void MoveGapStart(int nNewStart) 
        {
            int moveSize   = nNewStart + _nGapEnd - _nGapStart;
            
            if (nNewStart > _nGapStart) 
            {
                System.Array.Copy(_text, _nGapEnd, _text, _nGapStart, nNewStart - _nGapStart);
            } 
            else if (nNewStart < _nGapStart) 
            { 
                System.Array.Copy(_text, nNewStart, _text, moveSize, _nGapStart - nNewStart);
            }
            
            _nGapStart = nNewStart;
            _nGapEnd   = moveSize;
        }

        /// <summary>
        /// Resizes the specified capacity.
        /// </summary>
        /// <param name="nCapacity">The capacity.</param>
        private void EnsureCapacity(int nCapacity) 
        {
            if (nCapacity >= _text.Length) 
            {
                var c = new char[2 * nCapacity];

                System.Array.Copy(_text, 0, c, 0, _nLength +_nGapEnd -_nGapStart);

                _text = c;
            }
        }
        private void MoveGapEnd(int nNewEnd) 
        {
            System.Array.Copy(_text, _nGapEnd, _text, nNewEnd,
                _nLength - _nGapStart);
            _nGapEnd = nNewEnd;
        }

    }
}
