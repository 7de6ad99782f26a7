/*
 * Event ids on EventMgr for the coupon screens: Card_Order_OVER (no argument) makes CardPanel reload
 * its list after a coupon is used; ToggleStatus <int> is raised with the user centre's tab when the
 * coupon list is left. No raiser or listener uses these as literals, so they have numbers of their own.
 */
public enum EventEnum
{
    Card_Order_OVER = 7001,
    ToggleStatus = 7002,
}
