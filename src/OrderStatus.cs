/*
 * An order's status as the order-details reply gives it ("status"): 30 is a paid order; the pay
 * widgets keep polling while it is 10 (waiting for payment).
 */
public enum OrderStatus
{
    PAYMENT = 30,
}
