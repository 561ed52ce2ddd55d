/// <summary>
/// Declares four enums whose members all carry explicit integer values, so each name keeps its
/// number when cast to or from int even if members are reordered.
/// </summary>
public enum BranchCondition
{
    /// <summary>
    /// OTHER, not NONE, is the value of an unset BranchCondition.
    /// </summary>
    OTHER = 0,
    NEW = 1,
    GOOD = 2,
    FAIR = 3,
    POOR = 4,
    USED = 5,
    REFURBISHED = 6,
    EXCELLENT = 7,
    NONE = 8,
}

/// <summary>
/// None is 0 and so the default; the other values run row by row from top-left to bottom-right.
/// </summary>
public enum Alignment
{
    None = 0,
    TopLeft = 1,
    TopCenter = 2,
    TopRight = 3,
    MiddleLeft = 4,
    MiddleCenter = 5,
    MiddleRight = 6,
    BottomLeft = 7,
    BottomCenter = 8,
    BottomRight = 9
}

/// <summary>
/// An unset value reads as COMMERCE_AUCTION, since NONE is 24.
/// </summary>
public enum BranchContentSchema
{
    COMMERCE_AUCTION = 0,
    COMMERCE_BUSINESS = 1,
    COMMERCE_OTHER = 2,
    COMMERCE_PRODUCT = 3,
    COMMERCE_RESTAURANT = 4,
    COMMERCE_SERVICE = 5,
    COMMERCE_TRAVEL_FLIGHT = 6,
    COMMERCE_TRAVEL_HOTEL = 7,
    COMMERCE_TRAVEL_OTHER = 8,
    GAME_STATE = 9,
    MEDIA_IMAGE = 10,
    MEDIA_MIXED = 11,
    MEDIA_MUSIC = 12,
    MEDIA_OTHER = 13,
    MEDIA_VIDEO = 14,
    OTHER = 15,
    TEXT_ARTICLE = 16,
    TEXT_BLOG = 17,
    TEXT_OTHER = 18,
    TEXT_RECIPE = 19,
    TEXT_REVIEW = 20,
    TEXT_SEARCH_RESULTS = 21,
    TEXT_STORY = 22,
    TEXT_TECHNICAL_DOC = 23,
    NONE = 24,
}

public enum BranchEventType
{
    ADD_TO_CART = 0,
    ADD_TO_WISHLIST = 1,
    VIEW_CART = 2,
    INITIATE_PURCHASE = 3,
    ADD_PAYMENT_INFO = 4,
    PURCHASE = 5,
    SPEND_CREDITS = 6,
    SEARCH = 7,
    VIEW_ITEM = 8,
    VIEW_ITEMS = 9,
    RATE = 10,
    SHARE = 11,
    COMPLETE_REGISTRATION = 12,
    COMPLETE_TUTORIAL = 13,
    ACHIEVE_LEVEL = 14,
    UNLOCK_ACHIEVEMENT = 15
}
