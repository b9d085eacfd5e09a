/*
 * Shows and hides a loading screen on request, creating an ActivityIndicatorScreen on first use,
 * optionally under a parent. StartActivityIndicator activates the screen, applies the current
 * message, plays the animation from frame 0 and disables all UI components. StopActivityIndicator
 * freezes the animation and, when asked to hide, deactivates the screen and turns UI components
 * back on. Both calls create the screen if needed, so either may come first.
 */
using UnityEngine;

public class ActivityIndicatorScreenController
{
	// screen object
	private GameObject _screenObject;

	// screen
	private ActivityIndicatorScreen _screen;

	// parent object
	private GameObject _parentObject;

	// default loading message
	private string _loadingMessage = "Loading";

	public ActivityIndicatorScreenController( GameObject parentObject )
	{
		_parentObject = parentObject;
	}

	/// <summary>
	/// Parenting happens only when the screen is created, so a parent set afterwards does not move
	/// an existing screen.
	/// </summary>
	public GameObject ParentObject
	{
		get
		{
			return _parentObject;
		}
		
		set
		{
			_parentObject = value;
		}
	}

	public void StartActivityIndicator()
	{
		// create activity indicator screen if not created yet
		if ( _screenObject == null )
		{
			LoadActivityScreen();
		}

		// enable the screen
		if ( _screenObject.active == false )
		{
			_screenObject.SetActiveRecursively( true );
		}


		// set texts
		_screen.LoadingText = _loadingMessage;
		
		// play the animation
		_screen.ScreenAnimation.GotoAndPlay( 0 );

		// Released only by StopActivityIndicator(true); stopping without hiding leaves the UI
		// locked.
		FPLUIComponent.AreAllComponentsDisabled = true;
	}

	
	public void StopActivityIndicator( bool hide )
	{
		// create activity indicator screen if not created yet
		if ( _screenObject == null )
		{
			LoadActivityScreen();
		}
		
		// stop the animation
		_screen.ScreenAnimation.GotoAndStop( _screen.ScreenAnimation.CurrentFrame );

		if ( hide )
		{
			_screenObject.SetActiveRecursively( false );
			FPLUIComponent.AreAllComponentsDisabled = false;
		}
	}


	/// <summary>
	/// The new message is applied at the next StartActivityIndicator, not to a screen already
	/// showing.
	/// </summary>
	public void SetLoadingMessage( string message )
	{
		_loadingMessage = message;
	}


	private void LoadActivityScreen()
	{
		_screenObject = new GameObject( "loading_screen" );
		_screen = _screenObject.AddComponent< ActivityIndicatorScreen >();

		// Set before the animation loads. The ScreenAnimation access on the next line triggers the
		// load, which picks up this text, and leaves the animation stopped on frame 0.
		_screen.LoadingText = _loadingMessage;
		_screen.ScreenAnimation.GotoAndStop( 0 );

		if (_parentObject)
		{
			_screenObject.gameObject.transform.parent = _parentObject.transform;
		}
	}


}
