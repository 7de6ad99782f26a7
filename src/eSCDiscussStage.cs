/*
 * The stages of one round of the chemistry discussion: the question shows, then its answer, then a
 * pause before the next question; finished after the last one.
 */
public enum eSCDiscussStage
{
    eQuestion,
    eAnswer,
    eNext,
    eFinish,
}
