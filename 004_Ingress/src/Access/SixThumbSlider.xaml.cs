/*
 * Hosts six sliders whose thumbs mark three ranges (first–second, third–fourth, fifth–sixth) and
 * draws one bar per range by setting border margins. Handlers attached on Loaded keep neighbouring
 * thumbs in order: moving a thumb pushes the next one up or pulls the previous one down. Because a
 * WPF slider raises ValueChanged only when its value really changes, each push cascades along the
 * chain until nothing moves. Each handler then raises its public event and, when that event has a
 * subscriber, recomputes the bars. Layout passes also recompute them, so the bars follow width
 * changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.Access {

	public partial class SixThumbSlider : UserControl {

		/// <summary>
		/// When true, the second thumb takes part in the chain in both directions. When false,
		/// moving it only clamps itself against the first thumb. Defaults to false.
		/// </summary>
		public static readonly DependencyProperty SecondIntervalProperty;
        /// <summary>
        /// All six events are raised with this control as sender and the slider's
        /// RoutedPropertyChangedEventArgs&lt;double&gt; as the args, so a handler can cast them to
        /// read the old and new value.
        /// </summary>
        public event EventHandler FirstValueChanged;
        public event EventHandler SecondValueChanged;
        public event EventHandler ThirdValueChanged;
        public event EventHandler ForthValueChanged;
        public event EventHandler FifthValueChanged;
        public event EventHandler SixthValueChanged;
        /// <summary>
        /// Same role as SecondInterval, but for the fourth thumb. When false, moving the fourth
        /// thumb only clamps itself against the third. Defaults to false.
        /// </summary>
        public static readonly DependencyProperty ThirdIntervalProperty;
        /// <summary>
        /// Minimum defaults to 0 and Maximum to 1. UpdateProgressBar divides by Maximum minus
        /// Minimum, so the margins need Maximum greater than Minimum.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty;
        public static readonly DependencyProperty FirstValueProperty, ThirdValueProperty;
        public static readonly DependencyProperty SecondValueProperty, ForthValueProperty, FifthValueProperty, SixthValueProperty;
        public static readonly DependencyProperty MaximumProperty;

        static SixThumbSlider()
        {
            SecondIntervalProperty = DependencyProperty.Register(nameof(SecondInterval), typeof(bool), typeof(SixThumbSlider), new UIPropertyMetadata(false));
            ThirdIntervalProperty = DependencyProperty.Register(nameof(ThirdInterval), typeof(bool), typeof(SixThumbSlider), new UIPropertyMetadata(false));
            MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(SixThumbSlider), new UIPropertyMetadata(0d));
            FirstValueProperty = DependencyProperty.Register(nameof(FirstValue), typeof(double), typeof(SixThumbSlider), new UIPropertyMetadata(0d));
            ThirdValueProperty = DependencyProperty.Register(nameof(ThirdValue), typeof(double), typeof(SixThumbSlider), new UIPropertyMetadata(0d));
            SecondValueProperty = DependencyProperty.Register(nameof(SecondValue), typeof(double), typeof(SixThumbSlider), new UIPropertyMetadata(0d));
            ForthValueProperty = DependencyProperty.Register(nameof(ForthValue), typeof(double), typeof(SixThumbSlider), new UIPropertyMetadata(0d));
            FifthValueProperty = DependencyProperty.Register(nameof(FifthValue), typeof(double), typeof(SixThumbSlider), new UIPropertyMetadata(0d));
            SixthValueProperty = DependencyProperty.Register(nameof(SixthValue), typeof(double), typeof(SixThumbSlider), new UIPropertyMetadata(0d));
            MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(SixThumbSlider), new UIPropertyMetadata(1d));
        }

        public SixThumbSlider() {
			InitializeComponent();

            // Removing before adding keeps at most one LayoutUpdated subscription. Each layout
            // pass then recomputes the margins from the current ActualWidth.
            LayoutUpdated -= ControlLayout_Updated;
            LayoutUpdated += ControlLayout_Updated;
            // The ordering handlers are attached only once the control has loaded, so slider
            // values set before that are not clamped against each other.
            Loaded += SixThumbSlider_Loaded;
		}

        void SixThumbSlider_Loaded(object sender, RoutedEventArgs e)
        {
            _FirstSlider.ValueChanged += FirstSlider_ValueChanged;
            _ThirdSlider.ValueChanged += ThirdSlider_ValueChanged;
            _SecondSlider.ValueChanged += SecondSlider_ValueChanged;
            _ForthSlider.ValueChanged += ForthSlider_ValueChanged;
            _FifthSlider.ValueChanged += FifthSlider_ValueChanged;
            _SixthSlider.ValueChanged += SixthSlider_ValueChanged;
        }

        private void ControlLayout_Updated(object sender, EventArgs e)
        {
            UpdateProgressBar();
        }

        public bool SecondInterval {
			get { return (bool)GetValue(SecondIntervalProperty); }
			set { SetValue(SecondIntervalProperty, value); }
		}

        public bool ThirdInterval {
            get { return (bool)GetValue(ThirdIntervalProperty); }
            set { SetValue(ThirdIntervalProperty, value); }
        }

        public double Minimum {
			get { return (double)GetValue(MinimumProperty); }
			set { SetValue(MinimumProperty, value); }
		}

        public double FirstValue
        {
            get { return (double)GetValue(FirstValueProperty); }
            set { SetValue(FirstValueProperty, value); }
        }

        public double ThirdValue
        {
            get { return (double)GetValue(ThirdValueProperty); }
            set { SetValue(ThirdValueProperty, value); }
        }
        public double SecondValue
        {
            get { return (double)GetValue(SecondValueProperty); }
            set { SetValue(SecondValueProperty, value); }
        }
        public double ForthValue
        {
            get { return (double)GetValue(ForthValueProperty); }
            set { SetValue(ForthValueProperty, value); }
        }
        public double FifthValue
        {
            get { return (double)GetValue(FifthValueProperty); }
            set { SetValue(FifthValueProperty, value); }
        }
        public double SixthValue
        {
            get { return (double)GetValue(SixthValueProperty); }
            set { SetValue(SixthValueProperty, value); }
        }

        public double Maximum {
			get { return (double)GetValue(MaximumProperty); }
			set { SetValue(MaximumProperty, value); }
		}

        /// <summary>
        /// Each wheel event moves the thumb by exactly one unit up or down, whatever the size of
        /// Delta. The change goes through ValueChanged, so the ordering rules apply to it.
        /// </summary>
        private void _FirstSlider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            _FirstSlider.Value += e.Delta > 0 ? 1 : -1;
        }
        private void _SecondSlider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            _SecondSlider.Value += e.Delta > 0 ? 1 : -1;
        }
        private void _ThirdSlider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            _ThirdSlider.Value += e.Delta > 0 ? 1 : -1;
        }
        private void _ForthSlider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            _ForthSlider.Value += e.Delta > 0 ? 1 : -1;
        }
        private void _FifthSlider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            _FifthSlider.Value += e.Delta > 0 ? 1 : -1;
        }
        private void _SixthSlider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            _SixthSlider.Value += e.Delta > 0 ? 1 : -1;
        }

        public void FirstSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Raises the second thumb to at least the first. For example, first 30 and second 20
            // gives second 30, which in turn runs SecondSlider_ValueChanged.
            _SecondSlider.Value = Math.Max(_SecondSlider.Value, _FirstSlider.Value);

            // UpdateProgressBar runs here only when the event has a subscriber. Without one, the
            // bars are recomputed only by ControlLayout_Updated.
            if (FirstValueChanged != null)
            {
                FirstValueChanged(this, e);
                UpdateProgressBar();
            }
        }

        public void SecondSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // As a middle link, the second thumb pulls the first down to it and pushes the third
            // up to it. For example, moving second to 10 with first 15 and third 8 sets first to
            // 10 and third to 10.
            if (SecondInterval)
            {
                _FirstSlider.Value = Math.Min(_SecondSlider.Value, _FirstSlider.Value);
                _ThirdSlider.Value = Math.Max(_ThirdSlider.Value, _SecondSlider.Value);
            }
            else
            {
                // The clamp is skipped in exactly one state, first at 1439 with second at 0, which
                // leaves the second thumb below the first.
                if (_FirstSlider.Value!=1439 || _SecondSlider.Value!=0)
                    _SecondSlider.Value = Math.Max(_SecondSlider.Value, _FirstSlider.Value);
            }

            if (SecondValueChanged != null)
            {
                SecondValueChanged(this, e);
                UpdateProgressBar();
            }
        }
        public void ThirdSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The third thumb always acts as a middle link, even when SecondInterval is false. It
            // pulls the second thumb down and pushes the fourth thumb up.
            _SecondSlider.Value = Math.Min(_SecondSlider.Value, _ThirdSlider.Value);
            _ForthSlider.Value = Math.Max(_ForthSlider.Value, _ThirdSlider.Value);

            if (ThirdValueChanged != null)
            {
                ThirdValueChanged(this, e);
                UpdateProgressBar();
            }
        }
        public void ForthSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Mirrors SecondSlider_ValueChanged one step further along. As a link, the fourth
            // thumb pulls the third down and pushes the fifth up. Otherwise it only keeps itself
            // at or above the third.
            if (ThirdInterval)
            {
                _ThirdSlider.Value = Math.Min(_ThirdSlider.Value, _ForthSlider.Value);
                _FifthSlider.Value = Math.Max(_ForthSlider.Value, _FifthSlider.Value);
            }
            else
            {
                _ForthSlider.Value = Math.Max(_ForthSlider.Value, _ThirdSlider.Value);
            }
            if (ForthValueChanged != null)
            {
                ForthValueChanged(this, e);
                UpdateProgressBar();
            }
        }
        public void FifthSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The fifth thumb is always a link. It pulls the fourth thumb down and pushes the
            // sixth thumb up.
            _ForthSlider.Value = Math.Min(_FifthSlider.Value, _ForthSlider.Value);
            _SixthSlider.Value = Math.Max(_FifthSlider.Value, _SixthSlider.Value);
            if (FifthValueChanged != null)
            {
                FifthValueChanged(this, e);
                UpdateProgressBar();
            }
        }
        public void SixthSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The sixth thumb ends the chain, so it only pulls the fifth thumb down to itself.
            _FifthSlider.Value = Math.Min(_FifthSlider.Value, _SixthSlider.Value);

            if (SixthValueChanged != null)
            {
                SixthValueChanged(this, e);
                UpdateProgressBar();
            }
        }
        
        /// <summary>
        /// Turns each pair of values into horizontal margins on a border stretched across the
        /// control. The left margin is the start value's share of ActualWidth. The right margin is
        /// the width left over past the end value. These margins read the control's FirstValue to
        /// SixthValue properties, not the inner sliders' Value.
        /// </summary>
        private void UpdateProgressBar()
        {
            // The start value is reduced by one unit, so each bar begins one unit before its start
            // thumb. For example, width 200, range 0–100 and first 11 gives 200 × 10 / 100 = 20.
            double firstInterval = ActualWidth * (FirstValue - 1 - Minimum) / (Maximum - Minimum);
            double secondInterval = ActualWidth * (SecondValue - Minimum) / (Maximum - Minimum);
            // This converts the end position into a right margin. Continuing the example, second
            // 50 maps to 100, so the right margin is 200 − 100 = 100 and the bar spans pixels 20
            // to 100.
            secondInterval = ActualWidth - secondInterval;
            double thirdInterval = ActualWidth * (ThirdValue - 1 - Minimum) / (Maximum - Minimum);
            double forthInterval = ActualWidth * (ForthValue - Minimum) / (Maximum - Minimum);
            forthInterval = ActualWidth - forthInterval;
            double fifthInterval = ActualWidth * (FifthValue - 1 - Minimum) / (Maximum - Minimum);
            double sixthInterval = ActualWidth * (SixthValue - Minimum) / (Maximum - Minimum);
            sixthInterval = ActualWidth - sixthInterval;
            // The 1-unit top and bottom margins keep each bar just inside the track's height.
            progressBorder.Margin = new Thickness(firstInterval, 1, secondInterval, 1);
            progressBorder3.Margin = new Thickness(thirdInterval, 1, forthInterval, 1);
            progressBorder4.Margin = new Thickness(fifthInterval, 1, sixthInterval, 1);
        }
    }
}
