/*
 * Builds Xamarin.Forms DataTemplates for message list cells and decides, per message, which layout
 * it needs. InitializeTemplates must run first: it resets the shared static state and stores the
 * file, video, date and delete callbacks. It also creates the two shared tap recognizers and
 * builds six fixed templates (plain, one or two attachments, each with or without video) plus an
 * error template. SetMessageTemplate then files each message Id into one of six Id lists. When the
 * body holds a URL or a Spanish long-form date, it instead builds a per-message template through
 * GenerateHyperlinkedTemplate and caches it in TemplateDictionary. All message templates except
 * the error one share a layout: the image from UserDataHelper.CurrentUserSchoolLogo on the left;
 * subject, body, attachment rows and date on the right; and a delete context action bound to the
 * message Id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Alvonia.TortaNiaMobile.CustomControls;
using Alvonia.TortaNiaMobile.Models.JALRONO;
using Alvonia.TortaNiaMobile.Services;
using Xamarin.Forms;

namespace Alvonia.TortaNiaMobile.Helpers
{
    /// <summary>
    ///     Template helper for message cell.
    /// </summary>
    public static class TemplateHelper
    {
        public static Regex UrlRx = new Regex(@"((https?|ftp|file)\://|www.)[-a-zA-Z0-9_.\/?]*[-a-zA-Z0-9_+&=.\/]*", RegexOptions.IgnoreCase);

        /// <summary>
        /// Matches a Spanish long-form date such as "05 de marzo del 2020", optionally followed by
        /// a time like "9:15:00". The day must be exactly two digits and the year four, so "5 de
        /// marzo del 2020" does not match. Case is ignored, through both the inline (?i) and the
        /// option, which is why the month lookup lowercases its key.
        /// </summary>
        public static Regex DateRx = new Regex(
            @"(?i)(\d{2} de (?:enero|febrero|marzo|abril|mayo|junio|julio|agosto|septiembre|octubre|noviembre|diciembre) del \d{4}(?: \d{1,2}:\d{2}:\d{2})?)",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Joins the date pattern and an http/https URL pattern, each in its own capture group.
        /// Regex.Split keeps captured text in its result, so splitting a body with this pattern
        /// yields, in body order, the plain text between matches and each matched date or URL as a
        /// separate piece. Unlike UrlRx, it does not split out ftp, file or bare www links.
        /// </summary>
        public static Regex DynamicItemRegex = new Regex(
            @"(?i)(\d{2} de (?:enero|febrero|marzo|abril|mayo|junio|julio|agosto|septiembre|octubre|noviembre|diciembre) del \d{4}(?: \d{1,2}:\d{2}:\d{2})?)|(https?\:\/\/[-a-zA-Z0-9_.\/?]*[-a-zA-Z0-9_+&=.\/]*)",
            RegexOptions.IgnoreCase);

        /// <summary>
        ///     Message templates dictionary
        /// </summary>
        public static Dictionary<int, DataTemplate> TemplateDictionary = new Dictionary<int, DataTemplate>();

        /// <summary>
        /// Ids that SetMessageTemplate sorted into the layout with no attachment and no video. Each
        /// of these six lists feeds one fixed template. An Id is added to at most one of them, and
        /// only when it is not cached in TemplateDictionary. Membership is checked by linear scans
        /// with Any.
        /// </summary>
        public static ICollection<int> DefaultMessages = new List<int>();
        /// <summary>
        /// Ids of messages with File1 set, File2 empty and no video.
        /// </summary>
        public static ICollection<int> DefaultMessagesAttachment = new List<int>();
        /// <summary>
        /// Ids of messages with both File1 and File2 set and no video.
        /// </summary>
        public static ICollection<int> DefaultMessagesAttachments = new List<int>();
        /// <summary>
        /// Ids of messages with no File1 but a video; File2 alone does not move a message out of
        /// this list or out of DefaultMessages.
        /// </summary>
        public static ICollection<int> DefaultMessagesWithVideo = new List<int>();
        /// <summary>
        /// Ids of messages with File1 set, File2 empty and a video.
        /// </summary>
        public static ICollection<int> DefaultMessagesAttachmentWithVideo = new List<int>();
        /// <summary>
        /// Ids of messages with both files set and a video.
        /// </summary>
        public static ICollection<int> DefaultMessagesAttachmentsWithVideo = new List<int>();

        static string MessageIconName = "WLCRI";
        /// <summary>
        /// Image file name used as the icon of the delete context action.
        /// </summary>
        static string DeleteIconName = "DeleteIcon.png";
        /// <summary>
        /// Binding path whose value becomes the CommandParameter of each delete menu item, so the
        /// delete handler can tell which message to remove.
        /// </summary>
        static string MessageEventBindingIdProperty = "Id";
        /// <summary>
        /// Text of the destructive context action on every message cell.
        /// </summary>
        static string MessageDeleteOptionText = "Borrar";
        /// <summary>
        /// Image source name for the icon shown on each file attachment row.
        /// </summary>
        static string AttachmentIconName = "Attachment";

        /// <summary>
        /// Binding paths on the Message bound to each cell. These strings are not checked at
        /// compile time, so they must match the Message property names exactly.
        /// </summary>
        static string MessagePropertySubject = "Subject";
        static string MessagePropertyBody = "Body";
        static string MessagePropertyDate = "CreatedAt";
        /// <summary>
        /// Binding StringFormat for CreatedAt. The space after the colon is a literal, so the text
        /// begins with a space, and month names follow the current culture. For example, 5 March
        /// 2020 14:30 shows as " March 5, 2020 2:30 PM" under an English culture.
        /// </summary>
        static string DateFormat = "{0: MMMM d, yyyy h:mm tt}";

        /// <summary>
        /// Binding paths for the two attachment locations; each becomes a tap recognizer's
        /// CommandParameter, which is passed to FileCommand.
        /// </summary>
        static string MessagePropertyPathFile1 = "File1";
        static string MessagePropertyPathFile2 = "File2";

        /// <summary>
        /// Binding paths for the attachment names shown as label text next to the file icons.
        /// </summary>
        static string MessagePropertyNameFile1 = "File1Name";
        static string MessagePropertyNameFile2 = "File2Name";

        /// <summary>
        /// Image source name for the video icon, used the same way as AttachmentIconName is for
        /// files.
        /// </summary>
        static string VideoIconName = "video";

        /// <summary>
        /// The video location is passed to VideoCommand on tap; the video name is shown beside the
        /// video icon.
        /// </summary>
        static string MessagePropertyVideoPath = "Video";
        static string MessagePropertyVideoName = "VideoName";

        /// <summary>
        /// Order is left, top, right, bottom: 5 units above and below and none at the sides. Shared
        /// by the icons and the attachment labels.
        /// </summary>
        static Thickness IconMargin = new Thickness(0, 5, 0, 5);
        /// <summary>
        /// Width and height requested for the left-column logo image; attachment and video icons
        /// use a fixed 20 instead.
        /// </summary>
        static int IconSize = 40;

        /// <summary>
        /// Maps lowercase Spanish month names to month numbers for
        /// NormalDateStringToDateTimeParser. Keys are lowercase only, so callers lowercase the name
        /// first; a name missing from the table throws KeyNotFoundException.
        /// </summary>
        static Dictionary<string, int> MonthNumberDictionary = new Dictionary<string, int>
        {
            { "enero", 1 },
            { "febrero", 2 },
            { "marzo", 3 },
            { "abril", 4 },
            { "mayo", 5 },
            { "junio", 6 },
            { "julio", 7 },
            { "agosto", 8 },
            { "septiembre", 9 },
            { "octubre", 10 },
            { "noviembre", 11 },
            { "diciembre", 12 }
        };

        /// <summary>
        /// Gets or sets the default data template.
        /// </summary>
        /// <value>The default data template.</value>
        public static DataTemplate DefaultDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the default data template with single attachment.
        /// </summary>
        /// <value>The default data template attachment.</value>
        public static DataTemplate DefaultDataTemplateAttachment { get; set; }

        /// <summary>
        /// Gets or sets the default data template with multiple attachments.
        /// </summary>
        /// <value>The default data template attachments.</value>
        public static DataTemplate DefaultDataTemplateAttachments { get; set; }

        /// <summary>
        /// Gets or sets the default data template with video.
        /// </summary>
        /// <value>The default data template with video.</value>
        public static DataTemplate DefaultDataTemplateWithVideo { get; set; }

        /// <summary>
        /// Gets or sets the default data template with single attachment and video.
        /// </summary>
        /// <value>The default data template attachment with video.</value>
        public static DataTemplate DefaultDataTemplateAttachmentWithVideo { get; set; }

        /// <summary>
        /// Gets or sets the default data template with multiple attachments and video.
        /// </summary>
        /// <value>The default data template attachments with video.</value>
        public static DataTemplate DefaultDataTemplateAttachmentsWithVideo { get; set; }

        /// <summary>
        /// Gets or sets the exception ocurred data template.
        /// </summary>
        /// <value>The exception ocurred data template.</value>
        public static DataTemplate ExceptionOcurredDataTemplate { get; set; }

        /// <summary>
        ///     The Delete MenuItem
        /// </summary>
        private static MenuItem DeleteAction { get; set; }

        /// <summary>
        ///     File gesture
        /// </summary>
        public static ICommand FileCommand { get; set; }

        /// <summary>
        ///     Video gesture
        /// </summary>
        public static ICommand VideoCommand { get; set; }

        /// <summary>
        ///     Date gesture
        /// </summary>
        public static ICommand DateCommand { get; set; }

        /// <summary>
        /// The delete handler
        /// </summary>
        public static EventHandler DeleteHandler { get; set; }

        /// <summary>
        ///     Tap gesture for hyperlinks
        /// </summary>
        private static TapGestureRecognizer HyperlinkGestureRecognizer { get; set; }

        ///<summary>
        ///     Tap gesture for dates
        ///</summary>
        private static TapGestureRecognizer DateGestureRecognizer { get; set; }
        /// <summary>
        ///     Initialize templates instances
        /// </summary>
        /// <returns><c>true</c> if initialized; otherwise, <c>false</c>.</returns>
        public static bool InitializeTemplates(EventHandler deleteHandler, ICommand fileCommand, ICommand dateCommand, ICommand videoCommand)
        {
            // Fresh lists and a fresh cache on every call. Calling InitializeTemplates again
            // forgets which messages were already sorted and drops every cached per-message
            // template, so SetMessageTemplate will handle those messages again.
            DefaultMessages = new List<int>();
            DefaultMessagesAttachment = new List<int>();
            DefaultMessagesAttachments = new List<int>();
            DefaultMessagesWithVideo = new List<int>();
            DefaultMessagesAttachmentWithVideo = new List<int>();
            DefaultMessagesAttachmentsWithVideo = new List<int>();
            TemplateDictionary = new Dictionary<int, DataTemplate>();
            // FileCommand, VideoCommand and DeleteHandler are read when a cell is built, so a
            // later assignment to these public properties reaches only cells created afterwards.
            // DateCommand is read at tap time, so a new value also reaches existing cells.
            FileCommand = fileCommand;
            VideoCommand = videoCommand;
            DateCommand = dateCommand;
            DeleteHandler = deleteHandler;

            // The gesture recognizers must exist before any hyperlinked template builds a cell,
            // because GenerateHyperlinkedTemplate attaches these two shared instances to its link
            // and date labels.
            SetDeleteAction(deleteHandler);
            SetHyperLinkGesture();
            SetDateGesture();

            // Each call only wraps a factory in a DataTemplate; no views are built until a cell is
            // created from it.
            SetDefaultDataTemplate();
            SetDefaultDataTemplateAttachment();
            SetDefaultDataTemplateAttachments();
            SetDefaultDataTemplateWithVideo();
            SetDefaultDataTemplateAttachmentWithVideo();
            SetDefaultDataTemplateAttachmentsWithVideo();
            SetExceptionOcurredDataTemplate();

            // No path returns false; failures in the steps above surface as exceptions instead.
            return true;
        }

        /// <summary>
        /// Sets the exception ocurred data template.
        /// </summary>
        private static void SetExceptionOcurredDataTemplate()
        {
            // Red row holding a StackLayout with a height request of 50. It binds to nothing and
            // has no delete action.
            ExceptionOcurredDataTemplate = new DataTemplate(() =>
            {
                var grid = new Grid
                {

                    BackgroundColor = Color.Red,
                };

                var leftSpot = new StackLayout
                {
                    HeightRequest = 50
                };
                grid.Children.Add(leftSpot);

                var returned = new ViewCell
                {
                    View = grid
                };

                return returned;
            });

        }

        /// <summary>
        ///     Initializes hyperlink gestures.
        /// </summary>
        private static void SetHyperLinkGesture()
        {
            // A single recognizer instance is created here and added to every link label in every
            // hyperlinked cell; the sender tells the handler which label was tapped.
            HyperlinkGestureRecognizer = new TapGestureRecognizer();
            HyperlinkGestureRecognizer.Tapped += (s, e) =>
            {
                try
                {
                    Device.OpenUri(new Uri(((Label)s).Text));
                }
                catch (Exception)
                {
                    // Any failure, whether from parsing or from opening, becomes a short toast
                    // through the IToast dependency service instead of propagating.
                    DependencyService.Get<IToast>().ShortAlert("Uri no válido");

                }
            };
        }

        /// <summary>
        /// Creates the single shared recognizer for date labels. On tap, it turns the tapped
        /// label's message and date text into a JSON CalendarEvent and passes that string to
        /// DateCommand.
        /// </summary>
        private static void SetDateGesture()
        {
            DateGestureRecognizer = new TapGestureRecognizer();
            DateGestureRecognizer.Tapped += (s, e) =>
            {
                // The label inherits the cell's BindingContext, which must be a Message; any other
                // type makes this cast throw.
                var message = (Message)((Label)s).BindingContext;
                // DateCommand is read at tap time, so it must be set by then. The command receives
                // a JSON string, not a CalendarEvent object.
                DateCommand.Execute(Newtonsoft.Json.JsonConvert.SerializeObject(new Models.CalendarEvent
                {
                    Title = message.Subject,
                    Description = message.Body,
                    ExpireDate = NormalDateStringToDateTimeParser(((Label)s).Text)
                }));
            };
        }

        /// <summary>
        ///     Initializes menu delete action.
        /// </summary>
        private static void SetDeleteAction(EventHandler deleteHandler)
        {
            // Builds a delete MenuItem wired to the handler passed in and keeps it in
            // DeleteAction. The cell templates add their own per-cell items from
            // GetCellMenuAction, which use the DeleteHandler property instead.
            DeleteAction = new MenuItem
            {
                Text = MessageDeleteOptionText,
                IsDestructive = true,
                Icon = DeleteIconName
            };
            DeleteAction.SetBinding(MenuItem.CommandParameterProperty, new Binding(MessageEventBindingIdProperty));
            DeleteAction.Clicked += deleteHandler;
        }

        /// <summary>
        ///     Gets the message subject and body layout.
        /// </summary>
        private static StackLayout GetMessageBody()
        {
            // Subject and body labels used by the six fixed templates; the hyperlinked template
            // builds its own title and body labels instead.
            var messageSubject = new Label
            {
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                FontSize = UserDataHelper.MessageTitleFontSize
            };

            // The body is rendered as HTML, so markup in Body is interpreted rather than shown as
            // literal text.
            var messageBody = new Label
            {
                FontSize = UserDataHelper.MessageBodyFontSize,
                TextType = TextType.Html
            };

            // These bindings resolve against the cell's BindingContext, which is the Message the
            // list is showing.
            messageSubject.SetBinding(Label.TextProperty, MessagePropertySubject);
            messageBody.SetBinding(Label.TextProperty, MessagePropertyBody);

            // Returned with only subject and body; callers append the attachment rows and the date
            // label in their own order.
            var bodyContent = new StackLayout();
            bodyContent.Children.Add(messageSubject);
            bodyContent.Children.Add(messageBody);

            return bodyContent;
        }

        /// <summary>
        /// Sets the default data template.
        /// </summary>
        private static void SetDefaultDataTemplate()
        {
            // Plain message cell: the logo in a 20% left column, and the subject, body and date in
            // an 80% right column.
            DefaultDataTemplate = new DataTemplate(() =>
            {
                var stackLayout = GetMessageBody();
                stackLayout.Children.Add(GetMessageLabelDate());

                var grid = new Grid();
                // Star widths are relative, so .2 and .8 split the width 1:4.
                grid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.2, GridUnitType.Star)
                });
                grid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.8, GridUnitType.Star)
                });

                // Grid.Children.Add(view, column, row) puts the logo at column 0 and the text
                // stack at column 1, both in row 0.
                grid.Children.Add(GetImageWNCIcon(),0,0);
                grid.Children.Add(stackLayout, 1, 0);

                var cell = new ViewCell
                {
                    View = grid
                };
                // Each cell gets a new MenuItem, so each cell's delete action binds to its own
                // message.
                cell.ContextActions.Add(GetCellMenuAction());

                return cell;
            });
        }

        /// <summary>
        /// Sets the default data template with attachment.
        /// </summary>
        private static void SetDefaultDataTemplateAttachment()
        {
            // Cell with one attachment row (File1) placed between the body and the date.
            DefaultDataTemplateAttachment = new DataTemplate(() =>
            {
                var bodyGrid = new Grid();
                var attachmentGrid = new Grid();

                var stackLayout = GetMessageBody();

                // The inner grid gives the attachment icon a 10% column and its name a 90% column.
                attachmentGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.1, GridUnitType.Star)
                });
                attachmentGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.9, GridUnitType.Star)
                });

                // The icon and the label each get their own recognizer from GetFileTypeRecognizer,
                // both bound to File1, so tapping either one sends the File1 value to FileCommand.
                attachmentGrid.Children.Add(GetImageFileAttachment(GetFileTypeRecognizer(MessagePropertyPathFile1)), 0, 0);
                attachmentGrid.Children.Add(GetLabelFileAttachment(GetFileTypeRecognizer(MessagePropertyPathFile1), MessagePropertyNameFile1), 1, 0);

                // Order matters here: attachments appear under the body and above the date.
                stackLayout.Children.Add(attachmentGrid);
                stackLayout.Children.Add(GetMessageLabelDate());

                // The outer grid repeats the 1:4 logo/content split of the plain template.
                bodyGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.2, GridUnitType.Star)
                });
                bodyGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.8, GridUnitType.Star)
                });

                bodyGrid.Children.Add(GetImageWNCIcon(), 0, 0);
                bodyGrid.Children.Add(stackLayout, 1, 0);

                var cell = new ViewCell
                {
                    View = bodyGrid
                };
                cell.ContextActions.Add(GetCellMenuAction());

                return cell;
            });

        }

        /// <summary>
        /// Sets the default data template with attachments.
        /// </summary>
        private static void SetDefaultDataTemplateAttachments()
        {
            // Same as the single-attachment cell, plus a second row for File2 and File2Name.
            DefaultDataTemplateAttachments = new DataTemplate(() =>
            {
                var bodyGrid = new Grid();
                var attachmentGrid = new Grid();

                var stackLayout = GetMessageBody();

                attachmentGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.1, GridUnitType.Star)
                });
                attachmentGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.9, GridUnitType.Star)
                });

                attachmentGrid.Children.Add(GetImageFileAttachment(GetFileTypeRecognizer(MessagePropertyPathFile1)), 0, 0);
                attachmentGrid.Children.Add(GetLabelFileAttachment(GetFileTypeRecognizer(MessagePropertyPathFile1), MessagePropertyNameFile1), 1, 0);
                // Row 1 places the second attachment under the first.
                attachmentGrid.Children.Add(GetImageFileAttachment(GetFileTypeRecognizer(MessagePropertyPathFile2)), 0, 1);
                attachmentGrid.Children.Add(GetLabelFileAttachment(GetFileTypeRecognizer(MessagePropertyPathFile2), MessagePropertyNameFile2), 1, 1);

                stackLayout.Children.Add(attachmentGrid);
                stackLayout.Children.Add(GetMessageLabelDate());

                bodyGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.2, GridUnitType.Star)
                });
                bodyGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.8, GridUnitType.Star)
                });

                bodyGrid.Children.Add(GetImageWNCIcon(), 0, 0);
                bodyGrid.Children.Add(stackLayout, 1, 0);

                var cell = new ViewCell
                {
                    View = bodyGrid
                };
                cell.ContextActions.Add(GetCellMenuAction());

                return cell;
            });

        }

        /// <summary>
        /// Sets the default data template with video.
        /// </summary>
        private static void SetDefaultDataTemplateWithVideo()
        {
            // Video-only cell. Unlike the attachment templates, the date label is appended before
            // the video row, so the video row appears below the date.
            DefaultDataTemplateWithVideo = new DataTemplate(() =>
            {
                var stackLayout = GetMessageBody();

                var videoGrid = new Grid();

                // The video row grid uses the same 10%/90% icon/name split as the attachment rows.
                videoGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.1, GridUnitType.Star)
                });
                videoGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.9, GridUnitType.Star)
                });

                stackLayout.Children.Add(GetMessageLabelDate());

                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.2, GridUnitType.Star)
                });
                grid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.8, GridUnitType.Star)
                });

                // Tapping either the icon or the name sends the bound Video value to VideoCommand.
                videoGrid.Children.Add(GetImageVideoAttachment(GetVideoRecognizer(MessagePropertyVideoPath)), 0, 0);
                videoGrid.Children.Add(GetLabelVideoAttachment(GetVideoRecognizer(MessagePropertyVideoPath), MessagePropertyVideoName), 1, 0);

                stackLayout.Children.Add(videoGrid);

                grid.Children.Add(GetImageWNCIcon(), 0, 0);
                grid.Children.Add(stackLayout, 1, 0);

                var cell = new ViewCell
                {
                    View = grid
                };
                cell.ContextActions.Add(GetCellMenuAction());

                return cell;
            });
        }

        /// <summary>
        /// Sets the default data template with attachment and video.
        /// </summary>
        private static void SetDefaultDataTemplateAttachmentWithVideo()
        {
            // One file row (row 0) followed by the video row (row 1), both above the date.
            DefaultDataTemplateAttachmentWithVideo = new DataTemplate(() =>
            {
                var bodyGrid = new Grid();
                var attachmentGrid = new Grid();

                var stackLayout = GetMessageBody();

                attachmentGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.1, GridUnitType.Star)
                });
                attachmentGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.9, GridUnitType.Star)
                });

                attachmentGrid.Children.Add(GetImageFileAttachment(GetFileTypeRecognizer(MessagePropertyPathFile1)), 0, 0);
                attachmentGrid.Children.Add(GetLabelFileAttachment(GetFileTypeRecognizer(MessagePropertyPathFile1), MessagePropertyNameFile1), 1, 0);
                // The video row goes at row 1, directly under the File1 row.
                attachmentGrid.Children.Add(GetImageVideoAttachment(GetVideoRecognizer(MessagePropertyVideoPath)), 0, 1);
                attachmentGrid.Children.Add(GetLabelVideoAttachment(GetVideoRecognizer(MessagePropertyVideoPath), MessagePropertyVideoName), 1, 1);

                stackLayout.Children.Add(attachmentGrid);
                stackLayout.Children.Add(GetMessageLabelDate());

                bodyGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.2, GridUnitType.Star)
                });
                bodyGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.8, GridUnitType.Star)
                });

                bodyGrid.Children.Add(GetImageWNCIcon(), 0, 0);
                bodyGrid.Children.Add(stackLayout, 1, 0);

                var cell = new ViewCell
                {
                    View = bodyGrid
                };
                cell.ContextActions.Add(GetCellMenuAction());

                return cell;
            });

        }

        /// <summary>
        /// Sets the default data template with attachments and video.
        /// </summary>
        private static void SetDefaultDataTemplateAttachmentsWithVideo()
        {
            // Two file rows at rows 0 and 1, the video at row 2, then the date.
            DefaultDataTemplateAttachmentsWithVideo = new DataTemplate(() =>
            {
                var bodyGrid = new Grid();
                var attachmentGrid = new Grid();

                var stackLayout = GetMessageBody();

                attachmentGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.1, GridUnitType.Star)
                });
                attachmentGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.9, GridUnitType.Star)
                });

                attachmentGrid.Children.Add(GetImageFileAttachment(GetFileTypeRecognizer(MessagePropertyPathFile1)), 0, 0);
                attachmentGrid.Children.Add(GetLabelFileAttachment(GetFileTypeRecognizer(MessagePropertyPathFile1), MessagePropertyNameFile1), 1, 0);
                attachmentGrid.Children.Add(GetImageFileAttachment(GetFileTypeRecognizer(MessagePropertyPathFile2)), 0, 1);
                attachmentGrid.Children.Add(GetLabelFileAttachment(GetFileTypeRecognizer(MessagePropertyPathFile2), MessagePropertyNameFile2), 1, 1);
                attachmentGrid.Children.Add(GetImageVideoAttachment(GetVideoRecognizer(MessagePropertyVideoPath)), 0, 2);
                attachmentGrid.Children.Add(GetLabelVideoAttachment(GetVideoRecognizer(MessagePropertyVideoPath), MessagePropertyVideoName), 1, 2);

                stackLayout.Children.Add(attachmentGrid);
                stackLayout.Children.Add(GetMessageLabelDate());

                bodyGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.2, GridUnitType.Star)
                });
                bodyGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.8, GridUnitType.Star)
                });

                bodyGrid.Children.Add(GetImageWNCIcon(), 0, 0);
                bodyGrid.Children.Add(stackLayout, 1, 0);

                var cell = new ViewCell
                {
                    View = bodyGrid
                };
                cell.ContextActions.Add(GetCellMenuAction());

                return cell;
            });

        }

        /// <summary>
        ///     Generates a data template based on a item
        /// </summary>
        /// <returns>The data template.</returns>
        public static DataTemplate GenerateHyperlinkedTemplate(Message messageItem, int fileAttachmentsNumber, bool hasVideo)
        {
            // Templates are cached per message Id. A second call for the same Id returns the first
            // template and ignores the other arguments, even if the attachments have changed.
            if (TemplateDictionary.ContainsKey(messageItem.Id))
            {
                return TemplateDictionary[messageItem.Id];
            }

            // The factory captures messageItem, fileAttachmentsNumber and hasVideo. The body is
            // split again each time a cell is created from this template, so the pieces reflect
            // messageItem.Body at that moment.
            var dataTemplate = new DataTemplate(() =>
            {
                var bodyGrid = new Grid();
                var attachmentGrid = new Grid();

                attachmentGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.1, GridUnitType.Star)
                });
                attachmentGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.9, GridUnitType.Star)
                });

                // The title is built separately from GetMessageBody because the body here is
                // replaced by one label per piece.
                var stackLayout = new StackLayout();

                stackLayout.Children.Add(GetMessageLabelTitle());

                // Splits the body into ordered pieces of plain text, dates and http/https URLs,
                // drops empty or whitespace-only pieces and trims the rest. Example: "Junta 05 de
                // marzo del 2020 ver" followed by an https address becomes four pieces: "Junta",
                // the date, "ver" and the address. A null Body makes Split throw
                // ArgumentNullException.
                var bodyArray = DynamicItemRegex.Split(messageItem.Body).Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()).ToArray();
                // One label per piece, index-aligned with bodyArray.
                var messageBodyLabelArray = new Label[bodyArray.Count()];

                for (var i = 0; i < bodyArray.Count(); i++)
                {
                    if (UrlRx.IsMatch(bodyArray.ElementAt(i)))
                    {
                        // Link labels get the shared hyperlink recognizer, whose handler opens the
                        // label's text as a URI.
                        messageBodyLabelArray[i] = new HyperLinkLabel();
                        // Any exception from setting the underline is swallowed, which leaves a
                        // link label without an underline.
                        try
                        {
                            messageBodyLabelArray[i].TextDecorations = TextDecorations.Underline;
                        }
                        catch (Exception)
                        {
                        }

                        messageBodyLabelArray[i].GestureRecognizers.Add(HyperlinkGestureRecognizer);
                    }
                    else if (DateRx.IsMatch(bodyArray[i]))
                    {
                        // Date pieces get the shared date recognizer, whose handler parses this
                        // label's text. The text is exactly the date match that Split produced,
                        // which is the form the parser expects.
                        messageBodyLabelArray[i] = new HyperLinkLabel();
                        messageBodyLabelArray[i].GestureRecognizers.Add(DateGestureRecognizer);
                    }
                    else
                    {
                        // Plain text pieces become black labels with no gesture.
                        messageBodyLabelArray[i] = new Label
                        {
                            TextColor = Color.Black,
                        };
                    }

                    messageBodyLabelArray[i].VerticalOptions = LayoutOptions.StartAndExpand;
                    messageBodyLabelArray[i].HorizontalOptions = LayoutOptions.StartAndExpand;
                    // Every piece, link or not, is rendered as HTML, like the body label in the
                    // fixed templates.
                    messageBodyLabelArray[i].TextType = TextType.Html;
                    messageBodyLabelArray[i].Text = bodyArray[i];
                    messageBodyLabelArray[i].FontSize = UserDataHelper.MessageBodyFontSize;
                    stackLayout.Children.Add(messageBodyLabelArray[i]);
                }

                // Next free row for the video. Traced: 0 files keeps the video at row 0, 1 file
                // puts it at row 1, and 2 files put it at row 2. Values above 2 act like 2; values
                // below 1 add no file rows.
                var actualRow = 0;
                if (fileAttachmentsNumber > 0)
                {
                    actualRow = 1;
                    attachmentGrid.Children.Add(GetImageFileAttachment(GetFileTypeRecognizer(MessagePropertyPathFile1)), 0, 0);
                    attachmentGrid.Children.Add(GetLabelFileAttachment(GetFileTypeRecognizer(MessagePropertyPathFile1), MessagePropertyNameFile1), 1, 0);
                }

                // The second file is added only when at least two are reported, and it takes row 1
                // of the grid.
                if (fileAttachmentsNumber > 1)
                {
                    actualRow = 2;
                    attachmentGrid.Children.Add(GetImageFileAttachment(GetFileTypeRecognizer(MessagePropertyPathFile2)), 0, 1);
                    attachmentGrid.Children.Add(GetLabelFileAttachment(GetFileTypeRecognizer(MessagePropertyPathFile2), MessagePropertyNameFile2), 1, 1);
                }

                // The video row goes at actualRow, directly below the last file row.
                if (hasVideo)
                {
                    attachmentGrid.Children.Add(GetImageVideoAttachment(GetVideoRecognizer(MessagePropertyVideoPath)), 0, actualRow);
                    attachmentGrid.Children.Add(GetLabelVideoAttachment(GetVideoRecognizer(MessagePropertyVideoPath), MessagePropertyVideoName), 1, actualRow);
                }

                // Added even when it has no rows, and before the date label, so the date stays
                // last.
                stackLayout.Children.Add(attachmentGrid);

                stackLayout.Children.Add(GetMessageLabelDate());

                bodyGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.2, GridUnitType.Star)
                });
                bodyGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(.8, GridUnitType.Star)
                });

                // Same 1:4 logo/content split as the fixed templates.
                bodyGrid.Children.Add(GetImageWNCIcon(),0,0);
                bodyGrid.Children.Add(stackLayout, 1, 0);

                var cell = new ViewCell
                {
                    View = bodyGrid
                };

                // Per-cell delete action bound to the message Id.
                cell.ContextActions.Add(GetCellMenuAction());
                return cell;
            });

            // Cached only once the template is built. The Id cannot already be a key here, because
            // the ContainsKey check returned early.
            TemplateDictionary.Add(messageItem.Id, dataTemplate);
            return dataTemplate;
        }

        /// <summary>
        /// Normals the date string to date time parser.
        /// </summary>
        /// <returns>The date string to date time parser.</returns>
        /// <param name="normalDate">Normal date.</param>
        static DateTime NormalDateStringToDateTimeParser(string normalDate)
        {
            // Converts a date piece like "05 de marzo del 2020 10:30:00" to a DateTime. Splitting
            // on spaces gives ["05","de","marzo","del","2020","10:30:00"]; index 2 holds the month
            // name because DateRx fixes the word order.
            var arrayDate = normalDate.Split(' ');
            // Replaces the month name with its number, so "marzo" becomes "3". Lowercasing is
            // required because the regex matched case-insensitively while the dictionary keys are
            // lowercase.
            arrayDate[2] = MonthNumberDictionary[arrayDate[2].ToLower()].ToString();
            // Rejoining gives "05 de 3 del 2020 10:30:00", and the two replacements turn it into
            // "05-3-2020 10:30:00".
            normalDate = string.Join(" ", arrayDate).Replace(" de ", "-").Replace(" del ", "-");
            // Parsed with the es-MX culture, which reads numeric dates day first, so "05-3-2020"
            // is 5 March. Without a time part the result is midnight.
            return DateTime.Parse(normalDate, new CultureInfo("es-MX", true));

        }

        /// <summary>
        ///     Stabilish the message DataTemplate
        /// </summary>
        /// <param name="message">Message.</param>
        public static void SetMessageTemplate(Message message)
        {
            // Called before any checks, so it runs even for messages that were already sorted.
            message.SetMessageFileNames();

            // Message already loaded...
            if (DefaultMessages.Any(x => x == message.Id) || DefaultMessagesAttachments.Any(x => x == message.Id) ||
                DefaultMessagesAttachment.Any(x => x == message.Id) || DefaultMessagesWithVideo.Any(x => x == message.Id) ||
                DefaultMessagesAttachmentsWithVideo.Any(x => x == message.Id) || DefaultMessagesAttachmentWithVideo.Any(x => x == message.Id) ||
                TemplateDictionary.ContainsKey(message.Id))
            {
                // Returning early keeps each Id in at most one list or in the cache, so repeated
                // calls for the same message change nothing.
                return;
            }

            // Only bodies with no URL and no date use the fixed templates. Body must not be null,
            // because Regex.IsMatch throws ArgumentNullException on null.
            if (!UrlRx.IsMatch(message.Body) && !DateRx.IsMatch(message.Body))
            {
                // Both files set selects the two-attachment lists, and File1 alone selects the
                // one-attachment lists. A message with only File2 set falls through to the
                // no-attachment lists.
                if ((!string.IsNullOrEmpty(message.File1)) && (!string.IsNullOrEmpty(message.File2)))
                {
                    // In each branch, the presence of a video picks between the plain variant and
                    // the WithVideo variant.
                    if (string.IsNullOrEmpty(message.Video))
                    {
                        DefaultMessagesAttachments.Add(message.Id);
                    }
                    else
                    {
                        DefaultMessagesAttachmentsWithVideo.Add(message.Id);
                    }
                }
                else if (!string.IsNullOrEmpty(message.File1))
                {
                    if (string.IsNullOrEmpty(message.Video))
                    {
                        DefaultMessagesAttachment.Add(message.Id);
                    }
                    else
                    {
                        DefaultMessagesAttachmentWithVideo.Add(message.Id);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(message.Video))
                    {
                        DefaultMessages.Add(message.Id);
                    }
                    else
                    {
                        DefaultMessagesWithVideo.Add(message.Id);
                    }
                }

            }
            else
            {
                try
                {
                    // The returned template is discarded; what remains is the cached entry in
                    // TemplateDictionary. Only exceptions thrown while creating the template reach
                    // the catch below; the layout code in the factory runs later, when a cell is
                    // built.
                    GenerateHyperlinkedTemplate(message, GetNumberOfAttachments(message), !string.IsNullOrEmpty(message.Video));

                }
                catch (Exception excp)
                {

                    // The alert is shown on the main thread via BeginInvokeOnMainThread, whichever
                    // thread called this method. If the alert with the exception text throws, a
                    // second alert with an empty message is tried.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            Application.Current.MainPage.DisplayAlert("errorTH", excp.ToString(), "ok");
                        }
                        catch (Exception)
                        {
                            Application.Current.MainPage.DisplayAlert("errorTHE", "", "ok");
                        }
                    });
                }
            }

        }

        /// <summary>
        ///     NEw message label date
        /// </summary>
        /// <returns>The message label.</returns>
        private static Label GetMessageLabelDate()
        {
            // Gray date label bound to CreatedAt through DateFormat. EndAndExpand pushes it toward
            // the bottom of the content stack.
            var date = new Label
            {
                TextColor = Color.Gray,
                FontSize = UserDataHelper.MessageDateFontSize
            };

            date.HorizontalOptions = LayoutOptions.StartAndExpand;
            date.VerticalOptions = LayoutOptions.EndAndExpand;
            date.SetBinding(Label.TextProperty, new Binding(MessagePropertyDate, stringFormat: DateFormat));

            return date;
        }

        /// <summary>
        ///     New message attachment icon
        /// </summary>
        /// <returns>The image file attachment.</returns>
        /// <param name="fileGesture">File gesture.</param>
        private static Image GetImageFileAttachment(TapGestureRecognizer fileGesture)
        {
            // Icon for a file row with a requested size of 20x20. The recognizer passed in makes
            // it tappable and sends the same file value as the row's label.
            var attachmentImage = new Image
            {
                Source = AttachmentIconName
            };

            attachmentImage.Margin = IconMargin;
            attachmentImage.HorizontalOptions = LayoutOptions.Start;
            attachmentImage.VerticalOptions = LayoutOptions.StartAndExpand;
            attachmentImage.HeightRequest = 20;
            attachmentImage.WidthRequest = 20;
            attachmentImage.GestureRecognizers.Add(fileGesture);
            return attachmentImage;
        }

        /// <summary>
        ///     New NWC icon header
        /// </summary>
        /// <returns>The image NWC icon.</returns>
        private static Image GetImageWNCIcon()
        {
            // The image source is read from UserDataHelper.CurrentUserSchoolLogo each time a cell
            // is built, so a change there reaches only cells created afterwards.
            var icon = UserDataHelper.CurrentUserSchoolLogo;
            var logoImage = new Image
            {
                Source = icon
            };

            logoImage.Margin = IconMargin;
            logoImage.HeightRequest = IconSize;
            logoImage.WidthRequest = IconSize;
            logoImage.HorizontalOptions = LayoutOptions.Center;
            logoImage.VerticalOptions = LayoutOptions.StartAndExpand;

            return logoImage;
        }

        /// <summary>
        /// Get label for file attachment
        /// </summary>
        /// <returns>The label file attachment.</returns>
        /// <param name="fileGesture">File gesture.</param>
        /// <param name="propertyMessage">Property message.</param>
        private static Label GetLabelFileAttachment(TapGestureRecognizer fileGesture, string propertyMessage)
        {
            // Name label for a file row, bound to the given name property and made tappable by the
            // given recognizer.
            var attachmentLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center
            };

            attachmentLabel.VerticalOptions = LayoutOptions.StartAndExpand;
            attachmentLabel.Margin = IconMargin;
            attachmentLabel.FontSize = UserDataHelper.MessageBodyFontSize;
            attachmentLabel.SetBinding(Label.TextProperty, propertyMessage);
            attachmentLabel.GestureRecognizers.Add(fileGesture);
            return attachmentLabel;
        }

        /// <summary>
        ///     Counts the message file attachments
        /// </summary>
        /// <returns>The number of file attachments.</returns>
        /// <param name="message">Message.</param>
        private static int GetNumberOfAttachments(Message message)
        {
            // Counts attachments by presence: both empty gives 0, File2 empty alone gives 1, and
            // anything else gives 2. So File2 set with File1 empty also counts as 2.
            if (string.IsNullOrEmpty(message.File1) && string.IsNullOrEmpty(message.File2))
            {
                return 0;
            }
            if (string.IsNullOrEmpty(message.File2))
            {
                return 1;
            }
            return 2;
        }

        /// <summary>
        ///     Message attachment file path gesture configuration
        /// </summary>
        /// <returns>The file gesture recognizer.</returns>
        /// <param name="propertyAttachment">Property attachment.</param>
        private static TapGestureRecognizer GetFileTypeRecognizer(string propertyAttachment)
        {
            // Each call builds its own recognizer. Its Command is FileCommand as it stands at call
            // time, and its CommandParameter follows the given binding path, such as File1, so a
            // tap sends that message's value to FileCommand.
            var fileTypeRecognition = new TapGestureRecognizer
            {
                Command = FileCommand
            };

            fileTypeRecognition.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(propertyAttachment));
            return fileTypeRecognition;
        }

        /// <summary>
        ///     Set base cell delete action
        /// </summary>
        /// <returns>The cell menu action.</returns>
        private static MenuItem GetCellMenuAction()
        {
            // A new MenuItem for every cell, configured like DeleteAction.
            var action = new MenuItem
            {
                Text = MessageDeleteOptionText,
                IsDestructive = true,
                Icon = DeleteIconName
            };

            // CommandParameter follows the cell's message Id, so the delete handler can read the
            // Id from the MenuItem it receives as sender.
            action.SetBinding(MenuItem.CommandParameterProperty, new Binding(MessageEventBindingIdProperty));
            action.Clicked += DeleteHandler;
            return action;
        }

        private static Label GetMessageLabelTitle()
        {
            // Bold black subject label for hyperlinked cells; it matches the subject label from
            // GetMessageBody and adds layout options.
            var title = new Label
            {
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                FontSize = UserDataHelper.MessageTitleFontSize
            };

            title.HorizontalOptions = LayoutOptions.StartAndExpand;
            title.VerticalOptions = LayoutOptions.EndAndExpand;
            title.SetBinding(Label.TextProperty, new Binding(MessagePropertySubject));

            return title;
        }

        /// <summary>
        ///     Message video path gesture configuration
        /// </summary>
        /// <returns>The video gesture recognizer.</returns>
        /// <param name="propertyAttachment">Property attachment.</param>
        private static TapGestureRecognizer GetVideoRecognizer(string propertyAttachment)
        {
            // Works like GetFileTypeRecognizer but uses VideoCommand, read at call time.
            var fileTypeRecognition = new TapGestureRecognizer
            {
                Command = VideoCommand
            };

            fileTypeRecognition.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(propertyAttachment));
            return fileTypeRecognition;
        }

        /// <summary>
        ///     New message video icon
        /// </summary>
        /// <returns>The image video attachment.</returns>
        /// <param name="fileGesture">File gesture.</param>
        private static Image GetImageVideoAttachment(TapGestureRecognizer fileGesture)
        {
            // Icon for the video row, sized and aligned like the file icon.
            var attachmentImage = new Image
            {
                Source = VideoIconName
            };

            attachmentImage.Margin = IconMargin;
            attachmentImage.HorizontalOptions = LayoutOptions.Start;
            attachmentImage.VerticalOptions = LayoutOptions.StartAndExpand;
            attachmentImage.HeightRequest = 20;
            attachmentImage.WidthRequest = 20;
            attachmentImage.GestureRecognizers.Add(fileGesture);
            return attachmentImage;
        }

        /// <summary>
        /// Get label for video attachment
        /// </summary>
        /// <returns>The label video attachment.</returns>
        /// <param name="fileGesture">File gesture.</param>
        /// <param name="propertyMessage">Property message.</param>
        private static Label GetLabelVideoAttachment(TapGestureRecognizer  fileGesture, string propertyMessage)
        {
            // Name label for the video row, with the same settings as the file name label but the
            // video recognizer.
            var attachmentLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center
            };

            attachmentLabel.VerticalOptions = LayoutOptions.StartAndExpand;
            attachmentLabel.Margin = IconMargin;
            attachmentLabel.FontSize = UserDataHelper.MessageBodyFontSize;
            attachmentLabel.SetBinding(Label.TextProperty, propertyMessage);
            attachmentLabel.GestureRecognizers.Add(fileGesture);
            return attachmentLabel;
        }
    }
}
