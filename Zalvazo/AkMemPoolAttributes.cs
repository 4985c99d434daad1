/// Memory pool attributes. \sa AK::MemoryMgr::CreatePool(), AK::MemoryMgr::CreateBlockAllocator()
/// \sa <tt>\ref memory_mgmt_strategies</tt>
public enum AkMemPoolAttributes
{
	AkNoAlloc = 0,		//< Used in CreatePool to specify that the user will explicitly assign the pool memory area.
	AkMalloc = 1,		//< Let the Memory Manager malloc and free the pool memory block. Pass this with uMaxAllocSize=0 to create a dummy pool.   
	/// <summary>
	/// Same value as AkMalloc, 1; masking attributes with it isolates the allocation policy bit.
	/// </summary>
	AkAllocMask = 1,	//< Bitmask for above two policies.
	AkFixedSizeBlocksMode = 8,   //< Used in CreatePool to indicate that the pool is to be made of blocks of constant size uBlockSize. Must use with AkBlockMgmtMask.
	/// <summary>
	/// Same value as AkFixedSizeBlocksMode, 8; masking with it isolates the block mode bit, while
	/// AkNoAlloc is the zero case.
	/// </summary>
	AkBlockMgmtMask = 8         //< Bitmask for above two policies.
}
