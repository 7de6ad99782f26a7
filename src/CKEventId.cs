/*
 * Event ids on the knowledge and older buses: GAME_MESSAGE_HELPWIDGET_WIDGET_INIT
 * <HelpWidget.HelpWidgetQuestionInfo> opens the help page on a question (raised as 1104 by
 * NewPayWidget); GAME_MESSAGE_CONFIRM_PAY (no argument) confirms the purchase;
 * GAME_MESSAGE_OPENARPLAY_BTN_ACITVE <bool> turns the AR play button on or off. The last two have no
 * literal raiser or listener, so they have numbers of their own.
 */
public class CKEventId
{
    public const int GAME_MESSAGE_HELPWIDGET_WIDGET_INIT = 1104;
    public const int GAME_MESSAGE_CONFIRM_PAY = 7301;
    public const int GAME_MESSAGE_OPENARPLAY_BTN_ACITVE = 7302;
}
