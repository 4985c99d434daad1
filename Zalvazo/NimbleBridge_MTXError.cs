/// <summary>
/// Lists the error codes for in-app purchase failures. The codes are numbered in order from 20000,
/// and ERROR_DOMAIN is a string that names the group they belong to.
/// </summary>
public class NimbleBridge_MTXError
{
	public enum Code
	{
		BILLING_NOT_AVAILABLE = 20000,
		/// <summary>
		/// Values after the first count up by one: ITEM_ALREADY_OWNED is 20001 and
		/// TRANSACTION_SUPERSEDED is 20019. Adding or reordering entries shifts every number after
		/// it.
		/// </summary>
		ITEM_ALREADY_OWNED,
		ITEM_NOT_OWNED,
		USER_CANCELED,
		VERIFICATION_ERROR,
		GET_NONCE_ERROR,
		NON_CRITICAL_INTERRUPTION,
		INTERNAL_STATE,
		TRANSACTION_PENDING,
		TRANSACTION_NOT_RESUMABLE,
		UNRECOGNIZED_TRANSACTION_ID,
		INVALID_TRANSACTION_STATE,
		UNABLE_TO_CONSTRUCT_REQUEST,
		PLATFORM_ERROR,
		INVALID_SERVER_RESPONSE,
		GETTING_PREPURCHASE_INFO,
		ITEM_UNAVAILABLE,
		INVALID_SKU,
		TRANSACTION_DEFERRED,
		TRANSACTION_SUPERSEDED
	}
	public const string ERROR_DOMAIN = "NimbleMTXError";
}
