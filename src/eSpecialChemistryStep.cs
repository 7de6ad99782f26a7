/*
 * The steps of the special chemistry lesson, in the order the next button walks them: learn,
 * introduce, interact, quiz, discuss, summary. Each panel carries the step it belongs to.
 */
public enum eSpecialChemistryStep
{
    eLearn,
    e介绍,
    e交互,
    e随堂提问,
    e讨论,
    e总结,
}
