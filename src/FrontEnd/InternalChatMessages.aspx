<%@ Page Language="C#" Inherits="FrontEnd_InternalChatMessages" %>
