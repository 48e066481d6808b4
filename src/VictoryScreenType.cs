//this enum determines the victory screen type
//The victory screen determines the type of prize in which the victory screen is designed to show
public enum VictoryScreenType
{
    //The ticket win screen is used if the user clames the small prize in stacker game
    StackerWinMinorPrize,

    //The stacker win screen is used if the user claims the game win card in stacker game
    StackerSelectMinorPrize,

    //THis select prize card provides the user to select any one among two prizes
    StackerSelectMajorPrize,

    //THis select prize card provides the user to select any one among two prizes
    DoubleOptionClaimAnyPrize,

    //Very Special prize through which entire area is a claim button
    SingularOptionClaimAnyPrize,

    //If the none of the above condition applies then no victory screen appears
    None
}
