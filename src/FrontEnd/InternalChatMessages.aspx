<%@ Page Language="C#" ContentType="text/plain" Inherits="FrontEnd_InternalChatMessages" %>
